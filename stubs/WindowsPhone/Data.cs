// Stand-in for the Windows Phone 7 SDK (System.Windows.Data): a binding follows its path from the
// element's DataContext (or its Source) through properties and fields, follows
// INotifyPropertyChanged along the way, and writes back when TwoWay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay,
        OneTime,
        TwoWay
    }

    public class Binding
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public BindingMode Mode { get; set; }

        public object Source { get; set; }
    }

    internal class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly Binding binding;
        private readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();
        private object leaf;
        private bool updating;

        public BindingExpression(FrameworkElement target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.binding = binding;
            Property = property;
        }

        public DependencyProperty Property { get; private set; }

        private static MemberInfo Member(object source, string name)
        {
            return (MemberInfo)source.GetType().GetProperty(name) ?? source.GetType().GetField(name);
        }

        private static object Read(object source, string name)
        {
            var member = Member(source, name);
            var property = member as PropertyInfo;
            return property != null ? property.GetValue(source, null) : member == null ? null : ((FieldInfo)member).GetValue(source);
        }

        /// <summary>
        /// Reads the path again and sets the target's property.
        /// </summary>
        public void Refresh()
        {
            foreach (var source in watched)
            {
                source.PropertyChanged -= OnSourceChanged;
            }
            watched.Clear();

            var value = binding.Source ?? target.DataContext;
            var names = string.IsNullOrEmpty(binding.Path) ? new string[0] : binding.Path.Split('.');
            leaf = null;
            for (int i = 0; i < names.Length && value != null; i++)
            {
                var notifier = value as INotifyPropertyChanged;
                if (notifier != null && binding.Mode != BindingMode.OneTime)
                {
                    notifier.PropertyChanged += OnSourceChanged;
                    watched.Add(notifier);
                }
                leaf = value;
                value = Read(value, names[i]);
            }

            // A text shows any value as its text.
            if (Property.PropertyType == typeof(string) && value != null)
            {
                value = value.ToString();
            }

            updating = true;
            try
            {
                target.SetValue(Property, value ?? Property.Metadata.DefaultValue);
            }
            finally
            {
                updating = false;
            }
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// A TwoWay binding writes the target's new value to the last member of its path.
        /// </summary>
        public void UpdateSource(object value)
        {
            if (updating || binding.Mode != BindingMode.TwoWay || leaf == null)
            {
                return;
            }
            var property = Member(leaf, binding.Path.Split('.').Last()) as PropertyInfo;
            if (property != null)
            {
                property.SetValue(leaf, value, null);
            }
        }
    }

    /// <summary>
    /// A list source declared in markup; its View is the Source itself, and bindings to View see
    /// a new Source.
    /// </summary>
    public class CollectionViewSource : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("View"));
            }
        }

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(object), typeof(CollectionViewSource), null);

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public IEnumerable View
        {
            get { return Source as IEnumerable; }
        }
    }
}
