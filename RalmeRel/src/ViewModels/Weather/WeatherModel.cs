using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RalmeRel.Common;
using RalmeRel.ViewModels.Almanac;
using RalmeRel.Weather.Interface.WeatherCN;

namespace RalmeRel.ViewModels.Weather
{
    /// <summary>
    /// The managed cities and their weather, in the user's order; saved in isolated storage.
    /// </summary>
    public class WeatherModel : NotifyObject
    {
        private const string FileName = "Weather.json";

        private readonly ObservableCollection<CityWeather> cityWeathers = new ObservableCollection<CityWeather>();
        private Visibility sortVisibility = Visibility.Collapsed;

        public WeatherModel()
        {
            cityWeathers.CollectionChanged += (o, e) => OnPropertyChanged("DisplayedCityWeathers");
        }

        public static WeatherModel Model { get; private set; }

        /// <summary>
        /// Loads the saved cities with their last weather; none on the first launch.
        /// </summary>
        public static void InitModel()
        {
            var model = new WeatherModel();
            var saved = Storage.Load<List<CityWeather>>(FileName) ?? new List<CityWeather>();
            foreach (var cityWeather in saved.OrderBy(c => c.City.Index))
            {
                model.CityWeathers.Add(cityWeather);
            }
            Model = model;
        }

        public ObservableCollection<CityWeather> CityWeathers
        {
            get { return cityWeathers; }
        }

        public IEnumerable<CityWeather> DisplayedCityWeathers
        {
            get { return cityWeathers.Where(c => c.City.IsShow).ToList(); }
        }

        /// <summary>
        /// The drag area of the managed list shows in sort mode.
        /// </summary>
        public Visibility SortVisibility
        {
            get { return sortVisibility; }
            private set { sortVisibility = value; OnPropertyChanged("SortVisibility"); }
        }

        /// <summary>
        /// Saves the cities in the list's order, which each city's Index then holds.
        /// </summary>
        public void SaveModel()
        {
            for (int i = 0; i < cityWeathers.Count; i++)
            {
                cityWeathers[i].City.Index = i;
            }
            Storage.Save(FileName, cityWeathers.ToList());
        }

        public void AddCity(City city)
        {
            var cityWeather = new CityWeather() { City = city };
            cityWeathers.Add(cityWeather);
            RefreshCity(cityWeather);
        }

        /// <summary>
        /// Fetches the city's forecast and alarms; what comes back is applied on the dispatcher,
        /// and a failure keeps the weather it had.
        /// </summary>
        public void RefreshCity(CityWeather cityWeather)
        {
            var city = new RalmeRel.Entities.Area.City() { Code = cityWeather.City.Code, Name = cityWeather.City.Name };
            var dispatcher = Deployment.Current.Dispatcher;

            FForecast.Get(city, data => dispatcher.BeginInvoke(() => cityWeather.Weather = data), error => { });
            Alarm.Get(city, alarms => dispatcher.BeginInvoke(() => cityWeather.Alarms = alarms.ToList()), error => { });
        }

        public void RefreshCalendar()
        {
            AlmanacModel.Model.SetDate(System.DateTime.Now);
        }

        public void EnterDeleteMode()
        {
            SetDeleteMode(true);
        }

        public void LeaveDeleteMode()
        {
            SetDeleteMode(false);
        }

        private void SetDeleteMode(bool value)
        {
            foreach (var cityWeather in cityWeathers)
            {
                cityWeather.DeleteVisibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void EnterSortMode()
        {
            SortVisibility = Visibility.Visible;
        }

        public void LeaveSortMode()
        {
            SortVisibility = Visibility.Collapsed;
        }
    }
}
