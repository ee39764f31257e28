using System.ComponentModel;
using System.Windows;

namespace RalmeRel.Common
{
    /// <summary>
    /// Change notification for the view models. A change made off the UI thread is raised on the
    /// dispatcher, so bound pages only ever hear of it there.
    /// </summary>
    public class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var dispatcher = Deployment.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => OnPropertyChanged(propertyName));
                return;
            }

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
