/*
 * Manages the user's weather cities on a two-page pivot. Page 0 lists the chosen cities and
 * switches between normal, delete and sort modes by rebuilding the application bar. Page 1 picks a
 * new city from a hot-city list, a province-to-area-to-city drill-down, or a prefix search. Every
 * pick builds a weather city view model labelled with its province, looked up in the local
 * database, adds it to the shared WeatherModel, and returns to page 0. The pivot change that
 * follows resets the modes and the bar. The province list and hot cities are loaded when the
 * page's Loaded event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO;
using Newtonsoft.Json;
using System.IO.IsolatedStorage;
using RalmeRel.Entities;
using RalmeRel.Entities.Area;
using RalmeRel.Database;
using RalmeRel.ViewModels.Weather;
using City = RalmeRel.Entities.Area.City;

namespace RalmeRel.Views.Weather
{
    public partial class CityManage : PhoneApplicationPage
    {
        public CityManage()
        {
            InitializeComponent();
            // The XAML-declared buttons are cached in declaration order before the bar is first
            // rebuilt. Indices 0 to 3 are used later, so at least four buttons must be declared.
            cachedBarButtons = ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().ToList();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The shared model is reassigned on every navigation to the page.
            DataContext = WeatherModel.Model;
            // Coming back onto the list page always starts in normal mode with the normal buttons.
            if (Pivot.SelectedIndex == 0)
                ApplicationBarIconButton_Click_1(this, EventArgs.Empty);

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            WeatherModel.Model.LeaveDeleteMode();
            base.OnNavigatedFrom(e);
        }



        private void LoadHotCities()
        {
            // The hot-city list is a JSON resource that Json.NET deserializes into City entities
            // and binds directly to the list.
            using (var sr = Application.GetResourceStream(new Uri("/RalmeRel;component/Data/HotCities.dat", UriKind.Relative)).Stream)
            using (var sreader = new StreamReader(sr))
            using (var reader = new JsonTextReader(sreader))
            {
                var jser = new JsonSerializer();
                var cities = jser.Deserialize<IEnumerable<City>>(reader);
                HotCities.ItemsSource = cities;
            }
        }

        private void HotCities_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var city = HotCities.SelectedItem as City;
            if (city == null)
                return;

            // Index is the current count, so the new city goes after the existing ones.
            // SecondaryTitle holds the bracketed province name.
            var newCity = new RalmeRel.ViewModels.Weather.City()
            {
                Code = city.Code,
                Name = city.Name,
                IsGeo = false,
                Index = WeatherModel.Model.CityWeathers.Count,
                IsShow = true,
                SecondaryTitle = GetProvince(city.Code)
            };

            WeatherModel.Model.AddCity(newCity);

            // Switching to page 0 fires Pivot_SelectionChanged, which restores the normal bar and
            // leaves any mode.
            Pivot.SelectedIndex = 0;
        }

        private string GetProvince(string cityCode)
        {
            string province;

            using (var dc = new DataContext())
            {
                // Single throws unless exactly one row matches, so the city, its area and the
                // area's province must each exist once in the database.
                var city = dc.Cities.Single(c => c.Code == cityCode);
                var area = dc.Areas.Single(a => a.Code == city.AreaCode);
                var place = dc.Provinces.Single(p => p.Code == area.ProvinceCode);

                // The province name is wrapped in square brackets, for example a province named X
                // gives "[X]".
                province = string.Format("[{0}]", place.Name);
            }

            return province;
        }

        /// <summary>
        /// 省份选择界面的选择
        /// </summary>
        private void ProvinceList_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {

            var province = ProvinceList.SelectedItem as IArea;
            if (province != null)
            {
                // A tapped province switches from the province list to the drill-down view,
                // showing its path as a breadcrumb and its children as the list.
                AreaPath.ItemsSource = province.AreaPath;
                SubAreaList.ItemsSource = province.Children;
                MainSelector.Visibility = Visibility.Collapsed;
                SecoundarySelector.Visibility = Visibility.Visible;

                // Province children are shown in white.
                SubAreaList.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            }
        }

        private void Area_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ListBox listBox = sender as ListBox;
            var place = listBox.SelectedItem as IArea;

            if (place != null)
            {
                // The entry named 全国 leads back from the drill-down to the top-level province
                // list.
                if (place.Name == "全国")
                {
                    MainSelector.Visibility = Visibility.Visible;
                    SecoundarySelector.Visibility = Visibility.Collapsed;
                }
                else if (place.Children == null)
                {
                    // A place without children is a leaf city and is added the same way as
                    // hot-city and search picks.
                    var newCity = new RalmeRel.ViewModels.Weather.City()
                    {
                        Code = place.Code,
                        Name = place.Name,
                        IsGeo = false,
                        Index = WeatherModel.Model.CityWeathers.Count,
                        IsShow = true,
                        SecondaryTitle = GetProvince(place.Code)
                    };

                    WeatherModel.Model.AddCity(newCity);

                    Pivot.SelectedIndex = 0;
                }
                else
                {
                    // A place with children is drilled into, replacing the breadcrumb and list
                    // with that place's path and children.
                    AreaPath.ItemsSource = place.AreaPath;
                    SubAreaList.ItemsSource = place.Children;
                    // Children of an Area are drawn in orange (230, 153, 33); children of any
                    // other kind of place are drawn in white.
                    if (place is RalmeRel.Entities.Area.Area)
                        SubAreaList.Foreground = new SolidColorBrush(Color.FromArgb(255, 230, 153, 33));
                    else
                        SubAreaList.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                }
            }
        }

        /// <summary>
        /// 选择改变时，进入不同的模式
        /// </summary>
        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Pivot.SelectedIndex == 1) // 选择城市，进入选择模式
            {
                MainSelector.Visibility = Visibility.Visible;
                SecoundarySelector.Visibility = Visibility.Collapsed;
            }

            // The bar is shown only on the city list page.
            ApplicationBar.IsVisible = Pivot.SelectedIndex == 0;


            // Every pivot change leaves delete and sort mode and restores the three normal
            // buttons.
            ApplicationBarIconButton_Click_1(this, EventArgs.Empty);
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or whitespace-only text brings back the area browser instead of search
            // results.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                AreaList.Visibility = Visibility.Visible;
                SearchList.Visibility = Visibility.Collapsed;
            }
            else
            {
                AreaList.Visibility = Visibility.Collapsed;
                SearchList.Visibility = Visibility.Visible;

                using (var dc = new DataContext())
                {
                    var key = textBox.Text;

                    // Matches cities whose name, Pinyin or Py value starts with the typed text.
                    var tmpList = from c in dc.Cities
                                  where c.Name.StartsWith(key) || c.Pinyin.StartsWith(key) || c.Py.StartsWith(key)
                                  select c;

                    // The query is deferred, so ToList must run it while the data context is still
                    // open.
                    SearchResult.ItemsSource = tmpList.ToList();
                }
            }
        }

        private IEnumerable<City> GetCityList()
        {
            using (var dc = new DataContext())
            {
                return dc.Cities.ToList();
            }
        }

        private void SearchResult_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var city = SearchResult.SelectedItem as City;
            if (city == null)
                return;

            var newCity = new RalmeRel.ViewModels.Weather.City()
            {
                Code = city.Code,
                Name = city.Name,
                IsGeo = false,
                Index = WeatherModel.Model.CityWeathers.Count,
                IsShow = true,
                SecondaryTitle = GetProvince(city.Code)
            };

            WeatherModel.Model.AddCity(newCity);

            Pivot.SelectedIndex = 0;
        }

        private List<ApplicationBarIconButton> cachedBarButtons;

        private IEnumerable<City> cachedList;

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Delete mode replaces the bar with cached button 3 alone.
            WeatherModel.Model.EnterDeleteMode();
            ApplicationBar.Buttons.Clear();
            ApplicationBar.Buttons.Add(cachedBarButtons[3]);
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            // Leaves both delete and sort mode and puts back buttons 0 to 2 in their declared
            // order.
            WeatherModel.Model.LeaveDeleteMode();
            WeatherModel.Model.LeaveSortMode();
            ApplicationBar.Buttons.Clear();
            ApplicationBar.Buttons.Add(cachedBarButtons[0]);
            ApplicationBar.Buttons.Add(cachedBarButtons[1]);
            ApplicationBar.Buttons.Add(cachedBarButtons[2]);
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            using(var dc = new DataContext())
            {
                // Provinces are sorted by pinyin and materialized before the data context is
                // disposed.
                ProvinceList.ItemsSource = dc.Provinces.OrderBy(p => p.Pinyin).ToList();
            }

            LoadHotCities();
        }

        private void ApplicationBarIconButton_Click_2(object sender, EventArgs e)
        {
            // Opens the city picker page; the pivot change hides the bar.
            Pivot.SelectedIndex = 1;
        }

        private void ApplicationBarIconButton_Click_3(object sender, EventArgs e)
        {
            // Sort mode uses the same single-button bar as delete mode.
            WeatherModel.Model.EnterSortMode();
            ApplicationBar.Buttons.Clear();
            ApplicationBar.Buttons.Add(cachedBarButtons[3]);
        }
    }
}
