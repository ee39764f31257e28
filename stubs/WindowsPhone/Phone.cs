// Stand-in for the Windows Phone 7 SDK and toolkit (Microsoft.Phone.Controls, .Primitives, .Shell,
// .Tasks) and for the analytics SDK (FlurryWP7SDK): pages, the frame and its back stack, pivots,
// looping selectors, the date picker page, the application bar, the lifetime events, the browser
// task and the analytics calls. Navigation runs on the dispatcher, as on the phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; private set; }
    }

    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; private set; }

        public NavigationContext NavigationContext { get; private set; }

        public IApplicationBar ApplicationBar { get; set; }

        internal Uri Uri { get; private set; }

        internal void Attach(PhoneApplicationFrame frame, Uri uri)
        {
            NavigationService = new NavigationService(frame);
            NavigationContext = new NavigationContext(uri);
            Uri = uri;
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Nothing in this stub calls OnOrientationChanged, so a page never sees the device turn.
        /// On the phone it runs each time the page's orientation changes.
        /// </summary>
        protected virtual void OnOrientationChanged(OrientationChangedEventArgs e)
        {
        }

        internal void RaiseNavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void RaiseNavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }

        internal void RaiseNavigatingFrom(NavigatingCancelEventArgs e)
        {
            OnNavigatingFrom(e);
        }

        internal void RaiseBackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public event NavigatedEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;
        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => NavigateNow(source));
            return true;
        }

        public void GoBack()
        {
            Dispatcher.BeginInvoke(() => GoBackNow());
        }

        /// <summary>
        /// Only the Uri's file name counts here. It is matched case-insensitively against page
        /// class names in the app's assembly, so "/Views/MainPage.xaml?id=3" and "/mainpage.xaml"
        /// both give the class MainPage. The phone instead loads the XAML found at that exact path.
        /// </summary>
        private static PhoneApplicationPage CreatePage(Uri uri)
        {
            var path = uri.OriginalString.Split('?')[0];
            var name = path.Substring(path.LastIndexOf('/') + 1).Replace(".xaml", "");
            var type = Application.Current.GetType().Assembly.GetTypes()
                .FirstOrDefault(t => typeof(PhoneApplicationPage).IsAssignableFrom(t) && t.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (type == null)
            {
                throw new InvalidOperationException("No XAML was found at the location '" + path + "'.");
            }
            return (PhoneApplicationPage)Activator.CreateInstance(type);
        }

        private bool Leave(Uri uri, NavigationMode mode)
        {
            var leaving = new NavigatingCancelEventArgs(uri, mode);
            if (Navigating != null)
            {
                Navigating(this, leaving);
            }
            var current = Content as PhoneApplicationPage;
            if (current != null)
            {
                current.RaiseNavigatingFrom(leaving);
            }
            return !leaving.Cancel;
        }

        private void NavigateNow(Uri uri)
        {
            if (!Leave(uri, NavigationMode.New))
            {
                return;
            }

            PhoneApplicationPage page;
            try
            {
                page = CreatePage(uri);
            }
            catch (Exception e)
            {
                var exception = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
                var failed = new NavigationFailedEventArgs(uri, exception);
                if (NavigationFailed != null)
                {
                    NavigationFailed(this, failed);
                }
                if (!failed.Handled)
                {
                    throw exception;
                }
                return;
            }

            var current = Content as PhoneApplicationPage;
            if (current != null)
            {
                backStack.Push(current);
            }
            Show(page, uri, NavigationMode.New, current);
        }

        /// <summary>
        /// Back from the first page leaves the app: false.
        /// </summary>
        internal bool GoBackNow()
        {
            if (!CanGoBack)
            {
                return false;
            }
            var page = backStack.Peek();
            if (Leave(page.Uri, NavigationMode.Back))
            {
                backStack.Pop();
                Show(page, page.Uri, NavigationMode.Back, Content as PhoneApplicationPage);
            }
            return true;
        }

        private void Show(PhoneApplicationPage page, Uri uri, NavigationMode mode, PhoneApplicationPage from)
        {
            var args = new NavigationEventArgs(page, uri, mode);
            if (from != null)
            {
                from.RaiseNavigatedFrom(args);
            }
            page.Attach(this, uri);
            Content = page;
            if (Navigated != null)
            {
                Navigated(this, args);
            }
            page.RaiseNavigatedTo(args);
            page.RaiseLoaded();
        }
    }

    /// <summary>
    /// No page transitions are played here, unlike the toolkit's TransitionFrame, so it navigates
    /// just like a plain PhoneApplicationFrame.
    /// </summary>
    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    /// <summary>
    /// Shows one item at a time; the first is selected once there are items.
    /// </summary>
    public class Pivot : System.Windows.Controls.Primitives.Selector
    {
        public object Title { get; set; }

        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// The toolkit's source of dates for a looping selector: each item is a DateTimeWrapper.
    /// </summary>
    public abstract class DataSource : ILoopingSelectorDataSource
    {
        private DateTimeWrapper selectedItem;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object GetNext(object relativeTo)
        {
            var next = GetRelativeTo(((DateTimeWrapper)relativeTo).DateTime, 1);
            return next.HasValue ? GetDateTimeWrapper(next.Value) : null;
        }

        public object GetPrevious(object relativeTo)
        {
            var previous = GetRelativeTo(((DateTimeWrapper)relativeTo).DateTime, -1);
            return previous.HasValue ? GetDateTimeWrapper(previous.Value) : null;
        }

        protected abstract DateTime? GetRelativeTo(DateTime relativeDate, int delta);

        protected virtual DateTimeWrapper GetDateTimeWrapper(DateTime? value)
        {
            return value.HasValue ? new DateTimeWrapper(value.Value) : null;
        }

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                var wrapper = (DateTimeWrapper)value;
                if (wrapper != null && selectedItem != null && wrapper.DateTime == selectedItem.DateTime)
                {
                    return;
                }
                var old = selectedItem;
                selectedItem = wrapper;
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new SelectionChangedEventArgs(new object[] { old }, new object[] { wrapper }));
                }
            }
        }
    }

    /// <summary>
    /// The toolkit's base of a date picker page: its selectors share one selected DateTimeWrapper,
    /// Done sets Value from it and goes back, Cancel goes back.
    /// </summary>
    public abstract class DateTimePickerPageBase : PhoneApplicationPage
    {
        private LoopingSelector[] selectors = new LoopingSelector[0];

        public DateTime? Value { get; set; }

        protected void InitializeDateTimePickerPage(LoopingSelector primarySelector, LoopingSelector secondarySelector, LoopingSelector tertiarySelector)
        {
            selectors = new[] { primarySelector, secondarySelector, tertiarySelector };
            foreach (var selector in selectors)
            {
                selector.DataSource.SelectionChanged += OnDataSourceSelectionChanged;
            }

            // The selectors stand in the culture's order of year, month and day.
            var ordered = GetSelectorsOrderedByCulturePattern().ToList();
            var panel = primarySelector.Parent as Panel;
            if (panel != null)
            {
                foreach (var selector in ordered)
                {
                    panel.Children.Remove(selector);
                    panel.Children.Add(selector);
                }
            }
        }

        private void OnDataSourceSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = ((ILoopingSelectorDataSource)sender).SelectedItem;
            foreach (var selector in selectors)
            {
                selector.DataSource.SelectedItem = selected;
            }
        }

        protected virtual DateTimeWrapper GetDateTimeWrapper(DateTime? value)
        {
            return new DateTimeWrapper(value.GetValueOrDefault(DateTime.Now));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            var wrapper = GetDateTimeWrapper(Value);
            foreach (var selector in selectors)
            {
                selector.DataSource.SelectedItem = wrapper;
            }
        }

        protected void OnDoneButtonClick(object sender, EventArgs e)
        {
            Value = ((DateTimeWrapper)selectors[0].DataSource.SelectedItem).DateTime;
            NavigationService.GoBack();
        }

        protected void OnCancelButtonClick(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        protected virtual IEnumerable<LoopingSelector> GetSelectorsOrderedByCulturePattern()
        {
            return GetSelectorsOrderedByCulturePattern(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToUpperInvariant(), new[] { 'Y', 'M', 'D' }, selectors);
        }

        /// <summary>
        /// The selectors in the order their characters first stand in the pattern.
        /// </summary>
        public static IEnumerable<LoopingSelector> GetSelectorsOrderedByCulturePattern(string pattern, char[] patternCharacters, LoopingSelector[] selectors)
        {
            return selectors
                .Select((selector, i) => new { selector, at = pattern.IndexOf(patternCharacters[i]) })
                .OrderBy(s => s.at < 0 ? int.MaxValue : s.at)
                .Select(s => s.selector)
                .ToList();
        }
    }
}

namespace Microsoft.Phone.Controls.Primitives
{
    public interface ILoopingSelectorDataSource
    {
        object GetNext(object relativeTo);

        object GetPrevious(object relativeTo);

        object SelectedItem { get; set; }

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    /// <summary>
    /// Turns through its data source; the host turns it a step at a time.
    /// </summary>
    public class LoopingSelector : Control
    {
        private bool isExpanded;

        public event DependencyPropertyChangedEventHandler IsExpandedChanged;

        public ILoopingSelectorDataSource DataSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                {
                    return;
                }
                isExpanded = value;
                if (IsExpandedChanged != null)
                {
                    IsExpandedChanged(this, new DependencyPropertyChangedEventArgs(null, !value, value));
                }
            }
        }

        /// <summary>
        /// Moves the selection steps items on (back when negative); an end without a neighbour
        /// stops it.
        /// </summary>
        internal void Turn(int steps)
        {
            IsExpanded = true;
            for (int i = 0; i < Math.Abs(steps); i++)
            {
                var next = steps > 0 ? DataSource.GetNext(DataSource.SelectedItem) : DataSource.GetPrevious(DataSource.SelectedItem);
                if (next == null)
                {
                    break;
                }
                DataSource.SelectedItem = next;
            }
        }
    }

    public class DateTimeWrapper
    {
        public DateTimeWrapper(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; private set; }

        public string YearNumber
        {
            get { return DateTime.ToString("yyyy"); }
        }

        public string MonthNumber
        {
            get { return DateTime.ToString("MM"); }
        }

        public string DayNumber
        {
            get { return DateTime.ToString("dd"); }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The app's lifetime: the host raises its events.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        /// <summary>
        /// Setting this has no effect in the stub. On the phone, Disabled keeps the screen from
        /// locking while the user is idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void Raise(string lifetimeEvent)
        {
            switch (lifetimeEvent)
            {
                case "Launching":
                    if (Launching != null) Launching(this, new LaunchingEventArgs());
                    break;
                case "Activated":
                    if (Activated != null) Activated(this, new ActivatedEventArgs());
                    break;
                case "Deactivated":
                    if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs());
                    break;
                default:
                    if (Closing != null) Closing(this, new ClosingEventArgs());
                    break;
            }
        }
    }

    public interface IApplicationBar
    {
        IList Buttons { get; }

        IList MenuItems { get; }

        bool IsVisible { get; set; }
    }

    public class ApplicationBar : IApplicationBar
    {
        /// <summary>
        /// Any number of buttons may be added here. The platform's ApplicationBar throws
        /// InvalidOperationException when a fifth button is added.
        /// </summary>
        private readonly ArrayList buttons = new ArrayList();
        private readonly ArrayList menuItems = new ArrayList();

        public ApplicationBar()
        {
            IsVisible = true;
        }

        public IList Buttons
        {
            get { return buttons; }
        }

        public IList MenuItems
        {
            get { return menuItems; }
        }

        public bool IsVisible { get; set; }
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }

        public Uri IconUri { get; set; }

        public event EventHandler Click;

        internal void PerformClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void PerformClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>
    /// No browser here: writes the address it would open to the host's output.
    /// </summary>
    public class WebBrowserTask
    {
        public string URL { get; set; }

        public void Show()
        {
            Console.WriteLine("WebBrowserTask: " + URL);
        }
    }
}

namespace FlurryWP7SDK
{
    /// <summary>
    /// Stand-in for the analytics SDK: sends nothing, writes each call to the host's output.
    /// </summary>
    public static class Api
    {
        public static void StartSession(string apiKey)
        {
            Console.WriteLine("Flurry: StartSession");
        }

        public static void LogPageView()
        {
            Console.WriteLine("Flurry: LogPageView");
        }

        /// <summary>
        /// The timed flag is ignored, so no duration is tracked for the event as the analytics SDK
        /// would.
        /// </summary>
        public static void LogEvent(string eventName, bool timed)
        {
            Console.WriteLine("Flurry: LogEvent " + eventName);
        }

        public static void LogError(string message, Exception exception)
        {
            Console.WriteLine("Flurry: LogError " + message);
        }
    }
}
