/*
 * Builds the elements that the .g.cs markup parts compose, returning each element so calls chain
 * inside object and collection initializers, with bindings resolved against the element's
 * DataContext and click handlers wired at creation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Phone.Shell;

namespace RalmeRel.Common
{
    /// <summary>
    /// What the pages' markup (the .g.cs parts) builds its elements with.
    /// </summary>
    internal static class Markup
    {
        public static T Bind<T>(this T element, DependencyProperty property, string path, BindingMode mode = BindingMode.OneWay) where T : FrameworkElement
        {
            // With no Source set, the path is read from the element's DataContext, e.g.
            // "City.Name" on a list item.
            element.SetBinding(property, new Binding(path) { Mode = mode });
            return element;
        }

        public static TextBlock Text(string name, string path)
        {
            return new TextBlock() { Name = name }.Bind(TextBlock.TextProperty, path);
        }

        public static ApplicationBarIconButton Button(string text, EventHandler click)
        {
            // The icon path comes from the text, so "刷新" needs "/Images/刷新.png".
            var button = new ApplicationBarIconButton() { Text = text, IconUri = new Uri("/Images/" + text + ".png", UriKind.Relative) };
            button.Click += click;
            return button;
        }

        public static ApplicationBarMenuItem MenuItem(string text, EventHandler click)
        {
            var item = new ApplicationBarMenuItem() { Text = text };
            item.Click += click;
            return item;
        }
    }
}
