using System;
using RalmeRel.Common;

namespace RalmeRel.ViewModels.Feedback
{
    /// <summary>
    /// A feedback sent, with its reply once there is one.
    /// </summary>
    public class FeedbackItem : NotifyObject
    {
        private string reply;

        public string Id { get; set; }

        public string Content { get; set; }

        public DateTime AskTime { get; set; }

        public string Reply
        {
            get { return reply; }
            set { reply = value; OnPropertyChanged("Reply"); }
        }
    }
}
