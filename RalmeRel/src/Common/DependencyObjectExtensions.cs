/*
 * Breadth-first search of the visual tree below root that returns the first descendant that can be
 * cast to T, or null when none exists. The root itself is never tested. Because of the queue,
 * shallower levels are searched fully before deeper ones.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace RalmeRel.Common
{
    // See (http://msdn.microsoft.com/library/dd297556.aspx).
    public static class DependencyObjectExtensions
    {
        public static T FindChildOfType<T>(this DependencyObject root)
            where T : class
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                DependencyObject current = queue.Dequeue();
                // Siblings are scanned from the last index to the first. If children A and B at
                // indexes 0 and 1 are both T, B is returned.
                for (int i = VisualTreeHelper.GetChildrenCount(current) - 1; 0 <= i; i--)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    var typedChild = child as T;
                    if (typedChild != null)
                    {
                        return typedChild;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
