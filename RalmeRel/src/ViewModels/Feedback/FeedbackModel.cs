using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RalmeRel.Common;
using RalmeRel.Interface.Feedback;

namespace RalmeRel.ViewModels.Feedback
{
    /// <summary>
    /// The feedback sent, newest first, and the draft; kept in isolated storage.
    /// </summary>
    public class FeedbackModel : NotifyObject
    {
        private const string FileName = "Feedback.json";

        private readonly ObservableCollection<FeedbackItem> feedbacks = new ObservableCollection<FeedbackItem>();
        private string tempContent;

        public static FeedbackModel Model { get; private set; }

        /// <summary>
        /// Loads the saved feedback and draft, once.
        /// </summary>
        public static void InitModel()
        {
            if (Model == null)
            {
                Model = Storage.Load<FeedbackModel>(FileName) ?? new FeedbackModel();
            }
        }

        public ObservableCollection<FeedbackItem> Feedbacks
        {
            get { return feedbacks; }
        }

        /// <summary>
        /// The draft in the text box.
        /// </summary>
        public string TempContent
        {
            get { return tempContent; }
            set { tempContent = value; OnPropertyChanged("TempContent"); }
        }

        /// <summary>
        /// Fetches the replies to the feedback sent; they are applied on the dispatcher.
        /// </summary>
        public void RefreshModel()
        {
            if (feedbacks.Count == 0)
            {
                return;
            }
            var dispatcher = Deployment.Current.Dispatcher;
            FeedbackReciver.ReciveFeedback(feedbacks.Select(f => f.Id).ToList(), reply => dispatcher.BeginInvoke(() =>
            {
                foreach (var item in reply.Replies)
                {
                    var feedback = feedbacks.FirstOrDefault(f => f.Id == item.QuestionId);
                    if (feedback != null)
                    {
                        feedback.Reply = item.Reply;
                    }
                }
            }), error => { });
        }

        public void SaveModel()
        {
            Storage.Save(FileName, this);
        }

        /// <summary>
        /// Sends the text and clears the draft; a sent feedback joins the list, a failed one comes
        /// back as the draft and the user is told.
        /// </summary>
        public void SendFeedback(string content)
        {
            var feedback = new Interface.Feedback.Feedback() { Id = Guid.NewGuid().ToString("N"), Content = content };
            var dispatcher = Deployment.Current.Dispatcher;

            FeedbackSender.SendFeedback(feedback, status => dispatcher.BeginInvoke(() =>
            {
                feedbacks.Insert(0, new FeedbackItem() { Id = feedback.Id, Content = content, AskTime = DateTime.Now });
                SaveModel();
            }), error => dispatcher.BeginInvoke(() =>
            {
                TempContent = content;
                MessageBox.Show("发送失败，请稍后再试。");
            }));
            TempContent = "";
        }
    }
}
