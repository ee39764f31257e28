/*
 * Lets the user reorder the city list by dragging a row. A rectangle overlay receives the mouse
 * events, and every row is taken to be 68 pixels tall. Pressing the button works out which row is
 * under the pointer from its Y position plus the scroll offset. It then binds the floating
 * SelectedItem copy to that CityWeather, hides the real row and captures the mouse. Moving the
 * pointer drags the copy and moves the item within the ObservableCollection. Releasing the button
 * or leaving the overlay ends the drag. SelectedItem.DataContext is the shared drag flag: null
 * means no drag is in progress, and every handler checks it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using RalmeRel.ViewModels.Weather;
using System.Collections.ObjectModel;
using RalmeRel.Common;

namespace RalmeRel
{
    public partial class CityListControl : UserControl
    {
        public CityListControl()
        {
            InitializeComponent();
            // Starts with no drag active, so move, up and leave events are ignored until a row is
            // pressed.
            this.SelectedItem.DataContext =null;
        }

        private 	double ScrollOffset
        {
	        get 
	        { 
                // If no ScrollViewer is found inside CityList, the offset is treated as 0 and row
                // math uses the raw pointer position.
                ScrollViewer viewer = CityList.FindChildOfType<ScrollViewer>();
                if (null == viewer)
                {
                    return 0d;
                }
		         return viewer.VerticalOffset; 
	        }
        }

        private int GetHeight()
        {
            // Total height of all rows at 68 pixels each, for example 3 cities give 204; the press
            // handler ignores clicks below this.
            return  this.CityList.Items.Count * 68;
        }

        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Cleared before any early return, so a press that misses a row leaves no drag active.
            this.SelectedItem.DataContext = null;
            var p = e.GetPosition(this);
            int OldIndex = -1;
            if (p.Y > GetHeight())
            {
                return;
            }
            int offset = (int)ScrollOffset;
            // Integer division picks the row: pointer Y 150 with offset 40 gives 190 / 68 = 2, the
            // third row.
            OldIndex = (int) ((p.Y + offset) / 68);
            if (OldIndex > -1 && OldIndex < CityList.Items.Count)
            {
                var wc = CityList.Items[OldIndex] as CityWeather;
                if (null == wc)
                {
                    return;
                }
                this.SelectedItem.DataContext = wc;
                // Hides the row's own city view so that only the floating copy is seen while
                // dragging.
                wc.City.Opacity = 0;
                this.SelectedItem.Visibility = Visibility.Visible;
                // Subtracting 34, half a row, centres the 68-pixel copy vertically on the pointer.
                this.SelectedItem.RenderTransform = new TranslateTransform { X = 0, Y = p.Y - 34};
                (sender as Rectangle).CaptureMouse();
            }
        }

        private void Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (null == this.SelectedItem.DataContext)
            {
                return;
            }
            Point p = e.GetPosition(this);
            if (p.Y < 0)
            {
                return;
            }
            this.SelectedItem.RenderTransform = new TranslateTransform { X = 0, Y = p.Y -34 };
            int Newindex = -1;
            int offset = (int)ScrollOffset;
            Newindex = (int)((p.Y + offset) / 68);
            var items = this.CityList.ItemsSource as ObservableCollection<CityWeather>;
            CityWeather cityw =this.SelectedItem.DataContext as CityWeather;
            // Clamps the target row into the list, so with 5 items an index of 7 becomes 4 and a
            // negative one becomes 0.
            Newindex = Newindex < 0 ? 0 : Newindex > items.Count - 1 ? items.Count - 1 : Newindex;
            // Dropping over the item's current slot changes nothing, which avoids needless
            // collection updates on every move.
            if (items.IndexOf(cityw) == Newindex)
            {
                return;
            }
          
            // Removing shrinks the list by one, so an index equal to the old last slot now equals
            // Count and Insert appends. For example, with 5 items and target 4, the count is 4
            // after removal and the item goes to the end.
            items.Remove(cityw);
            items.Insert(Newindex > items.Count ? items.Count : Newindex, cityw);

        }

        private void Rectangle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == this.SelectedItem.DataContext)
            {
                return;
            }
            CityWeather cityw = this.SelectedItem.DataContext as CityWeather;
            // Shows the real row again, hides the floating copy and clears the drag flag.
            cityw.City.Opacity = 1;
            this.SelectedItem.Visibility = Visibility.Collapsed;
            this.SelectedItem.DataContext = null;
            (sender as Rectangle).ReleaseMouseCapture();
            e.Handled = true;

        }

        private void Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
			// Ends the drag in the same way as a button release when the pointer leaves the
			// overlay, but does not mark the event handled.
			if (null == this.SelectedItem.DataContext)
            {
                return;
            }
            CityWeather cityw = this.SelectedItem.DataContext as CityWeather;
            cityw.City.Opacity = 1;
            this.SelectedItem.Visibility = Visibility.Collapsed;
            this.SelectedItem.DataContext = null;
            (sender as Rectangle).ReleaseMouseCapture();
            
        }
    }
}
