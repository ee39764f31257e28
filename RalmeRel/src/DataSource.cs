/*
 * Supplies a looping selector with hour values 0 to 23 that wrap at both ends, and holds a
 * nullable selected value that raises SelectionChanged whenever it changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls.Primitives;

namespace RalmeRel
{
    class DataSource : ILoopingSelectorDataSource
    {
        private int? _selectedItem;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object GetNext(object relativeTo)
        {
            // relativeTo must be a boxed int; any other value makes the unboxing cast throw.
            int relative = (int)relativeTo;
            return GetRelativeTo(relative, +1);
        }


        public object GetPrevious(object relativeTo)
        {
            int relative = (int)relativeTo;
            return GetRelativeTo(relative, -1);
        }

        protected int? GetRelativeTo(int relative, int delta)
        {
            const int hour = 24;

            // Adding 24 before the modulo keeps the result non-negative for in-range input:
            // relative 23 with delta +1 gives (23+1+24)%24 = 0, and relative 0 with delta -1 gives
            // (0-1+24)%24 = 23.
            int i = (relative + delta + hour) % hour;
            // A relative value far enough below zero can still produce a negative remainder, and
            // that case yields null instead of an hour.
            if (i < 0 || hour <= i)
            {
                return null;
            }

            return i;
        }

        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // The value must be null or a boxed int, or this cast throws.
                int? val = (int?)value;
                if (val != _selectedItem)
                {
                    if (val != null && _selectedItem != null
                        && val.Value == _selectedItem.Value)
                        return;

                    var oldValue = _selectedItem;
                    _selectedItem = val;
                    var sc = this.SelectionChanged;
                    if (sc != null)
                    {
                        // The event carries the previous and the new selection as one-element
                        // arrays, and either may be null.
                        sc(this, new SelectionChangedEventArgs(new object[] { oldValue }, new object[] { _selectedItem }));
                    }
                }
            }
        }
    }
}
