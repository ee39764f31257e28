/*
 * Weather home page: a pivot bound to WeatherModel.Model that shows one page per city. On a fresh
 * navigation with no displayed cities, it sends the user to city management first. Before leaving,
 * it remembers the selected pivot item and restores it on return, or falls back to the first page
 * if that item is gone. The application bar buttons open city management, the almanac and the
 * settings pages, or refresh the selected city.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using RalmeRel.ViewModels.Weather;

namespace RalmeRel
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
			// Only NavigationMode.New redirects, so coming back from city management by the back
			// key does not redirect again.
			if (e.NavigationMode == NavigationMode.New  && WeatherModel.Model.DisplayedCityWeathers.Count() == 0)
			{
				this.NavigationService.Navigate(new Uri("/Views/Weather/CityManage.xaml", UriKind.Relative));
			}
            // Setting null first forces the bindings to re-evaluate, even though the same model
            // instance is assigned again.
            this.DataContext = null;
            this.DataContext = WeatherModel.Model;

            // The saved item may have been removed while on another page, so it is only restored
            // when the pivot still contains it.
            if (null == CurrentSelect || !pivot.Items.Contains(CurrentSelect))
            {
                if (WeatherModel.Model.CityWeathers.Count > 0)
                {
                    pivot.SelectedIndex = 0;
                }
            }
            else
            {
                pivot.SelectedItem = CurrentSelect;
            }
            pivot.InvalidateMeasure();
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Written in OnNavigatingFrom and read in OnNavigatedTo; null until the page has been left
        /// once.
        /// </summary>
        object CurrentSelect;
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            CurrentSelect = pivot.SelectedItem;
            base.OnNavigatingFrom(e);
        }


        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/Weather/Citymanage.xaml", UriKind.Relative));
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            CityWeather cityw = pivot.SelectedItem as CityWeather;
            // Refreshes only when the selected pivot item is a CityWeather.
            if(null != cityw)
            {
                WeatherModel.Model.RefreshCity(cityw);
                    
            }
        }

        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/Almanac/HomePage.xaml", UriKind.Relative));
        }

        private void ApplicationBarMenuItem_Click_1(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/Settings/Setting.xaml", UriKind.Relative));
        }

        private void ApplicationBarMenuItem_Click_2(object sender, EventArgs e)
        {
            // Opens the same settings page, passing key=feedback in the query string.
            this.NavigationService.Navigate(new Uri("/Views/Settings/Setting.xaml?key=feedback", UriKind.Relative));
        }


    }
}
