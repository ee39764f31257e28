// Stand-in for the Windows Phone 7 SDK (System.Windows.Controls): the controls the pages use, with
// their content, text, items and selection; no templates but the item templates the markup gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList RemovedItems { get; private set; }

        public IList AddedItems { get; private set; }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.AdoptChild(item);
        }
    }

    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                AdoptChild(value as UIElement);
            }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return content is UIElement ? new[] { (UIElement)content } : Enumerable.Empty<UIElement>(); }
        }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                AdoptChild(value);
            }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return content == null ? Enumerable.Empty<UIElement>() : new[] { content }; }
        }
    }

    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection children;

        public Panel()
        {
            children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return children; }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return children; }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ScrollViewer : ContentControl
    {
        public double VerticalOffset
        {
            // Always 0 in this stub, however far the content is scrolled, unlike the phone's
            // ScrollViewer, which reports the current vertical scroll position.
            get { return 0; }
        }
    }

    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Registered with no default, so Text starts as null in this stub, unlike Silverlight on
        /// the phone, where a TextBlock's Text defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), null);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata("", (d, e) => ((TextBox)d).OnTextChanged()));

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value ?? ""); }
        }

        private void OnTextChanged()
        {
            if (TextChanged != null)
            {
                TextChanged(this, new TextChangedEventArgs());
            }
        }
    }

    public class Button : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(Button), null);

        public event RoutedEventHandler Click;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter { get; set; }

        internal virtual void OnClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }

    /// <summary>
    /// A click navigates the frame the page stands in to NavigateUri.
    /// </summary>
    public class HyperlinkButton : Button
    {
        public Uri NavigateUri { get; set; }

        internal override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null)
            {
                ((PhoneApplicationFrame)Application.Current.RootVisual).Navigate(NavigateUri);
            }
        }
    }

    public class ItemCollection : Collection<object>
    {
        private readonly ItemsControl owner;

        internal ItemCollection(ItemsControl owner)
        {
            this.owner = owner;
        }

        internal void Reset(IEnumerable source)
        {
            Items.Clear();
            if (source != null)
            {
                foreach (var item in source)
                {
                    Items.Add(item);
                }
            }
            owner.OnItemsChanged();
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            owner.OnItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.OnItemsChanged();
        }
    }

    /// <summary>
    /// Setting ItemsSource reads it at once into Items, as the phone does, and a source that
    /// notifies its changes is read again on each.
    /// </summary>
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsControl), new PropertyMetadata(null, (d, e) => ((ItemsControl)d).OnItemsSourceChanged(e.OldValue, e.NewValue as IEnumerable)));

        private readonly ItemCollection items;
        private List<UIElement> containers = new List<UIElement>();

        public ItemsControl()
        {
            items = new ItemCollection(this);
        }

        public ItemCollection Items
        {
            get { return items; }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// Stored but never read in this stub, unlike the phone, where it names the property of
        /// each item that the item's generated container displays.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// The element shown for each item, null where the item has no template.
        /// </summary>
        internal IList<UIElement> Containers
        {
            get { return containers; }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return containers.Where(c => c != null); }
        }

        private void OnItemsSourceChanged(object oldValue, IEnumerable newValue)
        {
            var oldNotifier = oldValue as INotifyCollectionChanged;
            if (oldNotifier != null)
            {
                oldNotifier.CollectionChanged -= OnSourceCollectionChanged;
            }
            var notifier = newValue as INotifyCollectionChanged;
            if (notifier != null)
            {
                notifier.CollectionChanged += OnSourceCollectionChanged;
            }
            items.Reset(newValue);
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            items.Reset(ItemsSource);
        }

        internal virtual void OnItemsChanged()
        {
            // In this stub, an item that is not an element gets a null container when no
            // ItemTemplate is set, so nothing is shown for it. The phone instead wraps every item
            // in a generated container, such as a ListBoxItem, which shows the item even without a
            // template.
            containers = items.Select(item => item as UIElement ?? (ItemTemplate == null ? null : (UIElement)ItemTemplate.LoadContent())).ToList();
            for (int i = 0; i < containers.Count; i++)
            {
                var element = containers[i] as FrameworkElement;
                if (element != null && element != items[i])
                {
                    element.DataContext = items[i];
                }
                AdoptChild(containers[i]);
            }
        }
    }

    public class ListBox : System.Windows.Controls.Primitives.Selector
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// The selection of an items control .
    /// </summary>
    public class Selector : ItemsControl
    {
        private object selectedItem;
        private int selectedIndex = -1;
        private object source;

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { Select(value < Items.Count ? value : -1); }
        }

        public object SelectedItem
        {
            get { return selectedItem; }
            set { Select(Items.IndexOf(value)); }
        }

        private void Select(int index)
        {
            var old = selectedItem;
            selectedIndex = index;
            selectedItem = index < 0 ? null : Items[index];
            if (old != selectedItem && SelectionChanged != null)
            {
                SelectionChanged(this, new SelectionChangedEventArgs(old == null ? new object[0] : new[] { old }, selectedItem == null ? new object[0] : new[] { selectedItem }));
            }
        }

        /// <summary>
        /// A new ItemsSource clears the selection; a change of the same list keeps the selected
        /// item while it is in it.
        /// </summary>
        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            Select(source == ItemsSource ? Items.IndexOf(selectedItem) : -1);
            source = ItemsSource;
        }
    }
}
