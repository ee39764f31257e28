/*
 * Shows a ring of five almanac models for consecutive days, with the list used as a circular
 * buffer around the selected index so the slots at offsets -2 to +2 hold the dates around the
 * selected one. On navigation to the page, the ring is re-centred on the shared model's date. When
 * the selection changes, the shared model takes the new date and the two slots farthest from the
 * selection are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using RalmeRel.ViewModels.Almanac;
using Microsoft.Phone.Shell;
using System.Windows.Controls.Primitives;

namespace RalmeRel.Views.Almanac
{
    public partial class HomePage : PhoneApplicationPage
    {
        /// <summary>
        /// Always five entries; the modulo-5 arithmetic below depends on that count.
        /// </summary>
        private List<AlmanacModel> list;

        public HomePage()
        {
            InitializeComponent();

            list = new List<AlmanacModel>()
            {
                new AlmanacModel(),new AlmanacModel(),new AlmanacModel(),new AlmanacModel(),new AlmanacModel()
            };

            // At construction, slots 0 to 4 hold today through today+4.
            for (int i = 0; i < 5; i++)
                list[i].SetDate(DateTime.Now.AddDays(i));

            AcmanacList.ItemsSource = list;
        }


        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/Common/DatePickerPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            var date = AlmanacModel.Model.Today;

            for (int i = -2; i <= 2; i++)
            {
                // Example: selected index 1 and i = -2 give (-2+1+5)%5 = 4, so slot 4 gets the
                // date two days before the shared date.
                int index = ((i + AcmanacList.SelectedIndex + 5) % 5);
                list[index].SetDate(date.AddDays(i));
            }

            base.OnNavigatedTo(e);
        }

        private void AcmanacList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var newModel = AcmanacList.SelectedItem as AlmanacModel;
            if(newModel == null)
                return;

            var date = newModel.Today;
            // The date and index are read here, before the work is queued on the UI thread's
            // dispatcher, where the bound models and the navigation handlers also run.
            var selectedIndex = AcmanacList.SelectedIndex;

            Dispatcher.BeginInvoke(() =>
            {
                AlmanacModel.Model.SetDate(date);

                // Only i = -2 and i = +2 are visited. The ±1 neighbours are left unchanged,
                // because after a one-step swipe they already hold the right dates.
                for (int i = -2; i <= 2; i+=4)
                {
                    if (i != 0)
                    {
                        int index = ((i + selectedIndex + 5) % 5);
                        list[index].SetDate(date.AddDays(i));
                    }
                }
            });
        }
    }
}
