/*
 * Date picker page for the almanac, with one looping selector each for the year, month and day.
 * The three selectors are ordered by the current culture's short date pattern. On arrival the page
 * takes its value from AlmanacModel.Model.Today. On departure it passes the chosen value back to
 * the model through SetDate. The application bar buttons forward to the base page's Done and
 * Cancel handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Microsoft.Phone.Controls.Primitives;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using RalmeRel.ViewModels.Almanac;

namespace RalmeRel.Views.Common {
    public partial class DatePickerPage : DateTimePickerPageBase {
        public DatePickerPage()
        {
            InitializeComponent();

            this.PrimarySelector.DataSource = new YearDataSource();
            this.SecondarySelector.DataSource = new MonthDataSource();
            this.TertiarySelector.DataSource = new DayDataSource();
            this.InitializeDateTimePickerPage(this.PrimarySelector, this.SecondarySelector, this.TertiarySelector);

        }

        protected override Microsoft.Phone.Controls.Primitives.DateTimeWrapper GetDateTimeWrapper(DateTime? value)
        {
            // A null value is shown as the current date instead of an empty wrapper.
            return new DateTimeWrapper(value.GetValueOrDefault(DateTime.Now));
        }

        protected override IEnumerable<LoopingSelector> GetSelectorsOrderedByCulturePattern()
        {
            // The pattern is upper-cased so that 'y', 'M' and 'd' all match the 'Y', 'M' and 'D'
            // keys, which fixes the selector order.
            return DateTimePickerPageBase.GetSelectorsOrderedByCulturePattern(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToUpperInvariant(), new[] { 'Y', 'M', 'D' }, new[] { this.PrimarySelector, this.SecondarySelector, this.TertiarySelector });
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            // Set before base.OnNavigatedTo so the selectors open on the almanac's current date.
            this.Value = AlmanacModel.Model.Today;

            base.OnNavigatedTo(e);
        }
        protected override void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            base.OnOrientationChanged(e);

            // The PageOrientation value is a flag set, so any portrait variant shows the tray
            // placeholder and landscape hides it.
            SystemTrayPlaceholder.Visibility = ((e.Orientation & PageOrientation.Portrait) != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Runs on every departure, cancel included, and a null Value keeps the almanac's date.
            AlmanacModel.Model.SetDate(this.Value.GetValueOrDefault(AlmanacModel.Model.Today));
            base.OnNavigatedFrom(e);
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            this.OnDoneButtonClick(sender, e);
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
             this.OnCancelButtonClick(sender, e);
        }

    }
}
