// Stand-in for the Windows Phone 7 SDK (System.Windows.Navigation): a navigation names a page by
// its Uri; the frame finds the app's page class named by the Uri's last segment.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
        Refresh,
        Reset
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri, NavigationMode mode)
        {
            Content = content;
            Uri = uri;
            NavigationMode = mode;
        }

        public object Content { get; private set; }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }

        public Exception Exception { get; private set; }

        public bool Handled { get; set; }
    }

    public sealed class NavigationContext
    {
        private readonly IDictionary<string, string> queryString;

        internal NavigationContext(Uri uri)
        {
            var text = uri.OriginalString;
            var query = text.Contains("?") ? text.Substring(text.IndexOf('?') + 1) : "";
            queryString = query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
        }

        public IDictionary<string, string> QueryString
        {
            get { return queryString; }
        }
    }

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        /// <summary>
        /// With an empty back stack this call does nothing: the queued GoBackNow just returns
        /// false. The platform's NavigationService.GoBack throws InvalidOperationException when
        /// CanGoBack is false.
        /// </summary>
        public void GoBack()
        {
            frame.GoBack();
        }
    }
}
