// Stand-in for the Windows Phone 7 SDK (System.Windows): dependency properties, the element tree
// with an inherited DataContext, the application object and the message box. Plain: no layout and
// no drawing; the phone host prints the tree as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Threading;

[assembly: InternalsVisibleTo("PhoneHost")]

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null)
        {
        }

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        internal object DefaultValue { get; private set; }

        internal PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyProperty
    {
        internal string Name { get; private set; }

        internal Type PropertyType { get; private set; }

        internal PropertyMetadata Metadata { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            var metadata = typeMetadata ?? new PropertyMetadata(null);
            if (metadata.DefaultValue == null && propertyType.IsValueType)
            {
                metadata = new PropertyMetadata(Activator.CreateInstance(propertyType), metadata.PropertyChangedCallback);
            }
            return new DependencyProperty() { Name = name, PropertyType = propertyType, Metadata = metadata };
        }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; private set; }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            var old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value))
            {
                OnPropertyChanged(new DependencyPropertyChangedEventArgs(dp, old, value));
            }
        }

        internal virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Metadata.PropertyChangedCallback != null)
            {
                e.Property.Metadata.PropertyChangedCallback(this, e);
            }
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), null);
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1d));

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseLeave;
        public event EventHandler<GestureEventArgs> Tap;

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public Transform RenderTransform { get; set; }

        /// <summary>
        /// The host sends every move of a drag to the element it started on.
        /// </summary>
        public bool CaptureMouse()
        {
            // Always reports success in this stub. In Silverlight the return value says whether
            // the capture was actually taken.
            return true;
        }

        public void ReleaseMouseCapture()
        {
        }

        /// <summary>
        /// Does nothing in this stub. In Silverlight it queues a new measure pass for the element.
        /// </summary>
        public void InvalidateMeasure()
        {
        }

        /// <summary>
        /// The elements one level down, in order; VisualTreeHelper and the host walk these.
        /// </summary>
        internal virtual IEnumerable<UIElement> ChildElements
        {
            get { return Enumerable.Empty<UIElement>(); }
        }

        internal void RaiseMouse(string kind, Point position)
        {
            switch (kind)
            {
                case "down":
                    if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, new MouseButtonEventArgs(position));
                    break;
                case "up":
                    if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, new MouseButtonEventArgs(position));
                    break;
                case "move":
                    if (MouseMove != null) MouseMove(this, new MouseEventArgs(position));
                    break;
                default:
                    if (MouseLeave != null) MouseLeave(this, new MouseEventArgs(position));
                    break;
            }
        }

        internal void RaiseTap()
        {
            if (Tap != null)
            {
                Tap(this, new GestureEventArgs());
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);

        private readonly List<BindingExpression> bindings = new List<BindingExpression>();
        private bool hasDataContext;
        private FrameworkElement parent;

        public event RoutedEventHandler Loaded;

        public string Name { get; set; }

        public FrameworkElement Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Inherited from the parent unless set here; a change reaches every binding below.
        /// </summary>
        public object DataContext
        {
            get { return hasDataContext ? GetValue(DataContextProperty) : parent == null ? null : parent.DataContext; }
            set
            {
                hasDataContext = true;
                SetValue(DataContextProperty, value);
                OnDataContextChanged();
            }
        }

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            bindings.RemoveAll(b => b.Property == dp);
            var expression = new BindingExpression(this, dp, binding);
            bindings.Add(expression);
            expression.Refresh();
        }

        internal void SetParent(FrameworkElement value)
        {
            parent = value;
            if (!hasDataContext)
            {
                OnDataContextChanged();
            }
        }

        internal void AdoptChild(UIElement child)
        {
            var element = child as FrameworkElement;
            if (element != null)
            {
                element.SetParent(this);
            }
        }

        private void OnDataContextChanged()
        {
            foreach (var binding in bindings.ToList())
            {
                binding.Refresh();
            }
            foreach (var child in ChildElements.OfType<FrameworkElement>().Where(c => !c.hasDataContext).ToList())
            {
                child.OnDataContextChanged();
            }
        }

        internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            foreach (var binding in bindings.Where(b => b.Property == e.Property).ToList())
            {
                binding.UpdateSource(e.NewValue);
            }
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null)
            {
                Loaded(this, new RoutedEventArgs());
            }
        }
    }

    /// <summary>
    /// Makes the element of one list item; the markup hands in how.
    /// </summary>
    public class DataTemplate
    {
        private readonly Func<UIElement> create;

        public DataTemplate(Func<UIElement> create)
        {
            this.create = create;
        }

        public DependencyObject LoadContent()
        {
            return create();
        }
    }

    public class VisualStateGroup
    {
        public string Name { get; set; }

        public IList States
        {
            // Returns a new empty list on each call, so states added to it are lost. In
            // Silverlight the group keeps its own collection of states.
            get { return new List<VisualState>(); }
        }
    }

    public class VisualState
    {
        public string Name { get; set; }

        public Storyboard Storyboard { get; set; }
    }

    /// <summary>
    /// No element here has visual states: every page goes straight to its end state.
    /// </summary>
    public static class VisualStateManager
    {
        /// <summary>
        /// Always an empty list in this stub, whereas Silverlight returns the groups attached to
        /// the element.
        /// </summary>
        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            return new List<VisualStateGroup>();
        }

        /// <summary>
        /// Always false in this stub, whatever the state name. Silverlight returns true when it
        /// moves to a state that the control's template defines.
        /// </summary>
        public static bool GoToState(Controls.Control control, string stateName, bool useTransitions)
        {
            return false;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        private readonly Settings settings = new Settings();

        public Settings Settings
        {
            get { return settings; }
        }
    }

    public class Application
    {
        private readonly SilverlightHost host = new SilverlightHost();
        private readonly List<object> lifetimeObjects = new List<object>();

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public SilverlightHost Host
        {
            get { return host; }
        }

        public IList ApplicationLifetimeObjects
        {
            get { return lifetimeObjects; }
        }

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// "/Assembly;component/path" is a file below the folder of that assembly, the install
        /// folder; null where there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            // Silverlight reads from the application package; this stub reads a loose file
            // instead. "/App;component/Images/a.png" splits into "App" and "Images/a.png" and is
            // resolved beside the loaded assembly named App. An assembly that is not loaded makes
            // First throw instead of giving null.
            var parts = uriResource.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            var path = Path.Combine(Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath), parts[1]);
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path), null) : null;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // Always throws in this stub, where Silverlight would build the component from its
            // XAML.
            throw new NotSupportedException("XAML is not read here: " + resourceLocator);
        }

        /// <summary>
        /// Reports an exception; false when nobody marked it handled.
        /// </summary>
        internal bool Report(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception, false);
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            return args.Handled;
        }
    }

    public class Deployment
    {
        private static readonly Deployment current = new Deployment();
        private readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }
    }

    public enum MessageBoxResult
    {
        None,
        OK
    }

    /// <summary>
    /// Writes the message where the phone would show it, to the host's output.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            // Returns OK at once without waiting for anyone. Silverlight shows a modal dialog and
            // blocks until it is closed.
            Console.WriteLine("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            // The content type is dropped here, while Silverlight keeps it in a ContentType
            // property.
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}
