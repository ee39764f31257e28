// Stand-in for the Windows Phone 7 SDK (System.Windows.Media, .Media.Animation, .Shapes, .Input,
// .Threading): brushes and transforms are kept as values, the visual tree is the element tree,
// and the dispatcher is the queue that the phone host runs on its one UI thread.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color() { A = a, R = r, G = g, B = b };
        }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class Transform
    {
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            var element = reference as UIElement;
            return element == null ? 0 : element.ChildElements.Count();
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            var element = reference as UIElement;
            return element == null ? null : element.ChildElements.ElementAtOrDefault(childIndex);
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
        public event EventHandler Completed;
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    /// <summary>
    /// The touch point, in the coordinates of the element the host touched.
    /// </summary>
    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point position;

        public MouseEventArgs(Point position)
        {
            this.position = position;
        }

        public bool Handled { get; set; }

        public Point GetPosition(UIElement relativeTo)
        {
            return position;
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public MouseButtonEventArgs(Point position) : base(position)
        {
        }
    }

    public class GestureEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Work for the UI thread, run in order by the host's loop.
    /// </summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private Thread thread;

        public bool CheckAccess()
        {
            return thread == null || thread == Thread.CurrentThread;
        }

        public void BeginInvoke(Action a)
        {
            queue.Add(a);
        }

        /// <summary>
        /// Runs queued work on this thread until none came for the quiet time; an exception goes
        /// to the application's UnhandledException, and is thrown on when nobody handled it.
        /// </summary>
        internal void Run(TimeSpan quiet)
        {
            thread = Thread.CurrentThread;
            Action work;
            while (queue.TryTake(out work, quiet))
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    if (!Application.Current.Report(e))
                    {
                        throw;
                    }
                }
            }
        }
    }
}
