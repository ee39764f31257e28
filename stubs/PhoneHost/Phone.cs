// Stand-in for the phone itself: loads the app from the install folder (this program's), starts it
// as the phone does (App, Launching, the start page of WMAppManifest.xml), runs its dispatcher,
// takes typed touches one a line and prints the current page as text after each. End of input
// closes the app.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    /// <summary>
    /// Runs the app from the console. Start reads the start page from WMAppManifest.xml, creates
    /// the assembly's single Application type, raises Launching and navigates its RootFrame. After
    /// that, each input line becomes a touch that is resolved against the shown elements and run on
    /// the dispatcher. Screen then prints the current page, its shown named elements and its
    /// application bar. A failing touch resolution only prints a message, while an exception inside
    /// the app marks it stopped.
    /// </summary>
    public class Phone
    {
        private PhoneApplicationFrame frame;

        public static void Main(string[] args)
        {
            var phone = new Phone();
            phone.Start();
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!phone.Touch(line))
                {
                    return;
                }
                Console.WriteLine(phone.Screen());
            }
            phone.Touch("quit");
        }

        public bool Running { get; private set; }

        public void Start()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var manifest = XDocument.Load(Path.Combine(folder, "WMAppManifest.xml"));
            var startPage = manifest.Descendants().Single(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;

            var assembly = Assembly.Load("RalmeRel");
            var appType = assembly.GetTypes().Single(t => typeof(Application).IsAssignableFrom(t));
            var app = Activator.CreateInstance(appType);
            frame = (PhoneApplicationFrame)appType.GetProperty("RootFrame").GetValue(app, null);
            Running = true;

            PhoneApplicationService.Current.Raise("Launching");
            frame.Navigate(new Uri("/" + startPage, UriKind.Relative));
            Pump();
        }

        public PhoneApplicationPage Page
        {
            get { return frame.Content as PhoneApplicationPage; }
        }

        private static void Pump()
        {
            Deployment.Current.Dispatcher.Run(TimeSpan.FromMilliseconds(400));
        }

        /// <summary>
        /// One touch: tap NAME [ITEM], type NAME TEXT, turn NAME STEPS, bar N, menu N,
        /// drag NAME Y1 Y2 ..., back, deactivate, activate, wait, quit. NAME#K is the K-th shown
        /// element of that name. False once the app has closed.
        /// </summary>
        public bool Touch(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return Running;
            }
            Action touch;
            try
            {
                touch = Resolve(words, line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("Touch not done: " + e.Message);
                return Running;
            }
            try
            {
                Deployment.Current.Dispatcher.BeginInvoke(touch);
                Pump();
            }
            catch (Exception e)
            {
                Console.WriteLine("The app stopped: " + e);
                Running = false;
            }
            return Running;
        }

        /// <summary>
        /// What a touch does, found before the app runs it.
        /// </summary>
        private Action Resolve(string[] words, string line)
        {
            var bar = Page == null ? null : Page.ApplicationBar;
            if ((words[0] == "bar" || words[0] == "menu") && (bar == null || !bar.IsVisible))
            {
                throw new ArgumentException("No application bar is shown.");
            }
            switch (words[0])
            {
                case "tap":
                    var tapped = Find(words[1]);
                    var item = words.Length > 2 ? int.Parse(words[2]) : -1;
                    return () => Tap(tapped, item);
                case "type":
                    var box = (TextBox)Find(words[1]);
                    var text = line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim();
                    return () => box.Text = text;
                case "turn":
                    var selector = (LoopingSelector)Find(words[1]);
                    var steps = int.Parse(words[2]);
                    return () => selector.Turn(steps);
                case "bar":
                    var button = (ApplicationBarIconButton)bar.Buttons[int.Parse(words[1])];
                    return button.PerformClick;
                case "menu":
                    var menuItem = (ApplicationBarMenuItem)bar.MenuItems[int.Parse(words[1])];
                    return menuItem.PerformClick;
                case "drag":
                    var element = Find(words[1]);
                    var ys = words.Skip(2).Select(double.Parse).ToList();
                    return () =>
                    {
                        element.RaiseMouse("down", new Point(0, ys[0]));
                        foreach (var y in ys.Skip(1))
                        {
                            element.RaiseMouse("move", new Point(0, y));
                        }
                        element.RaiseMouse("up", new Point(0, ys.Last()));
                    };
                case "back":
                    return () =>
                    {
                        var back = new CancelEventArgs();
                        Page.RaiseBackKeyPress(back);
                        if (!back.Cancel && !frame.GoBackNow())
                        {
                            Close();
                        }
                    };
                case "deactivate":
                    return () =>
                    {
                        Page.RaiseNavigatedFrom(new System.Windows.Navigation.NavigationEventArgs(null, new Uri("app://external/"), System.Windows.Navigation.NavigationMode.New));
                        PhoneApplicationService.Current.Raise("Deactivated");
                    };
                case "activate":
                    return () =>
                    {
                        PhoneApplicationService.Current.Raise("Activated");
                        Page.RaiseNavigatedTo(new System.Windows.Navigation.NavigationEventArgs(Page, Page.Uri, System.Windows.Navigation.NavigationMode.Back));
                    };
                case "wait":
                    return () => System.Threading.Thread.Sleep(1000);
                case "quit":
                    return Close;
                default:
                    throw new ArgumentException("unknown touch " + words[0]);
            }
        }

        private void Close()
        {
            PhoneApplicationService.Current.Raise("Closing");
            Running = false;
        }

        private static void Tap(UIElement element, int item)
        {
            var selector = element as Selector;
            if (selector != null && item >= 0)
            {
                selector.SelectedIndex = item;
            }
            var button = element as Button;
            if (button != null)
            {
                button.OnClick();
            }
            element.RaiseTap();
        }

        #region The page as text

        private static bool Shown(UIElement element)
        {
            return element.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// The elements shown, in order: a pivot shows its selected item only.
        /// </summary>
        private static IEnumerable<UIElement> Walk(UIElement element, bool intoItems = false)
        {
            if (!Shown(element))
            {
                yield break;
            }
            yield return element;
            var children = element.ChildElements;
            var pivot = element as Pivot;
            if (pivot != null)
            {
                children = pivot.SelectedIndex < 0 ? new UIElement[0] : new[] { pivot.Containers[pivot.SelectedIndex] };
            }
            else if (element is ItemsControl && !intoItems)
            {
                children = new UIElement[0];
            }
            foreach (var descendant in children.Where(c => c != null).SelectMany(c => Walk(c, intoItems)))
            {
                yield return descendant;
            }
        }

        private UIElement Find(string name)
        {
            var parts = name.Split('#');
            var found = Walk(Page, true).OfType<FrameworkElement>().Where(e => e.Name == parts[0]).ElementAtOrDefault(parts.Length > 1 ? int.Parse(parts[1]) : 0);
            if (found == null)
            {
                throw new ArgumentException("Nothing named " + name + " is shown.");
            }
            return found;
        }

        /// <summary>
        /// "Name: text" of each named text shown in an element.
        /// </summary>
        private static string Texts(UIElement element)
        {
            return string.Join(", ", Walk(element).OfType<FrameworkElement>().Select(Line).Where(l => l != null));
        }

        private static string Describe(object item, DataTemplate template, string displayMemberPath)
        {
            if (item == null)
            {
                return "-";
            }
            if (displayMemberPath != null)
            {
                return Convert.ToString(item.GetType().GetProperty(displayMemberPath).GetValue(item, null));
            }
            if (template != null)
            {
                var element = (FrameworkElement)template.LoadContent();
                element.DataContext = item;
                return Texts(element);
            }
            return item.ToString();
        }

        private static string Line(FrameworkElement element)
        {
            if (string.IsNullOrEmpty(element.Name))
            {
                return null;
            }
            if (element is TextBlock)
            {
                return element.Name + ": " + ((TextBlock)element).Text;
            }
            if (element is TextBox)
            {
                return element.Name + ": [" + ((TextBox)element).Text + "]";
            }
            if (element is Button)
            {
                return element.Name + ": (" + ((Button)element).Content + ")";
            }
            var looping = element as LoopingSelector;
            if (looping != null)
            {
                var selected = looping.DataSource.SelectedItem;
                Func<Func<object, object>, string> neighbour = step =>
                {
                    try
                    {
                        return Describe(selected == null ? null : step(selected), looping.ItemTemplate, null);
                    }
                    catch (Exception e)
                    {
                        // The app can't make that item; the phone would show it blank.
                        return "(" + e.GetType().Name + ")";
                    }
                };
                return string.Format("{0}: {1} < {2} > {3}", element.Name, neighbour(looping.DataSource.GetPrevious), Describe(selected, looping.ItemTemplate, null), neighbour(looping.DataSource.GetNext));
            }
            return null;
        }

        public string Screen()
        {
            if (!Running || Page == null)
            {
                return "(the app is closed)";
            }
            var lines = new List<string>() { "--- " + Page.GetType().Name + " ---" };
            foreach (var element in Walk(Page).OfType<FrameworkElement>())
            {
                var pivot = element as Pivot;
                var items = element as ItemsControl;
                if (pivot != null)
                {
                    lines.Add(string.Format("{0}: item {1} of {2}", element.Name, pivot.SelectedIndex, pivot.Items.Count));
                }
                else if (items != null && !string.IsNullOrEmpty(element.Name))
                {
                    var selector = items as Selector;
                    lines.Add(element.Name + ":");
                    for (int i = 0; i < items.Items.Count; i++)
                    {
                        var text = items.Containers[i] != null ? Texts(items.Containers[i]) : Describe(items.Items[i], null, items.DisplayMemberPath);
                        lines.Add(string.Format("  [{0}]{1} {2}", i, selector != null && selector.SelectedIndex == i ? "*" : "", text));
                    }
                }
                else
                {
                    var line = Line(element);
                    if (line != null)
                    {
                        lines.Add(line);
                    }
                }
            }
            var bar = Page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                lines.Add("bar: " + string.Join(" | ", bar.Buttons.Cast<ApplicationBarIconButton>().Select((b, i) => i + " " + b.Text)));
                if (bar.MenuItems.Count > 0)
                {
                    lines.Add("menu: " + string.Join(" | ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select((m, i) => i + " " + m.Text)));
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        #endregion
    }
}
