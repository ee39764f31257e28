/*
 * Holds one managed city with its latest forecast and alarms, and raises a change notice on each
 * set so bound views refresh. Delete-mode visibility and the Delete command are excluded from
 * JSON, so a save keeps only City, Weather and Alarms. Delete acts on the shared
 * WeatherModel.Model list, so that model must already exist.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using RalmeRel.Common;
using RalmeRel.Entities.Weather;

namespace RalmeRel.ViewModels.Weather
{
    /// <summary>
    /// A managed city with its last weather and alarms.
    /// </summary>
    public class CityWeather : NotifyObject
    {
        private CityWeatherData weather;
        /// <summary>
        /// Starts as an empty list so that a view bound before the first fetch enumerates nothing
        /// rather than null.
        /// </summary>
        private IEnumerable<CityAlarm> alarms = new List<CityAlarm>();
        private Visibility deleteVisibility = Visibility.Collapsed;

        public CityWeather()
        {
            Delete = new DeleteCommand(this);
        }

        public City City { get; set; }

        public CityWeatherData Weather
        {
            get { return weather; }
            set { weather = value; OnPropertyChanged("Weather"); }
        }

        public IEnumerable<CityAlarm> Alarms
        {
            get { return alarms; }
            set { alarms = value; OnPropertyChanged("Alarms"); }
        }

        /// <summary>
        /// The row's delete button shows in delete mode.
        /// </summary>
        [JsonIgnore]
        public Visibility DeleteVisibility
        {
            get { return deleteVisibility; }
            set { deleteVisibility = value; OnPropertyChanged("DeleteVisibility"); }
        }

        /// <summary>
        /// Removes this city from the managed list.
        /// </summary>
        [JsonIgnore]
        public ICommand Delete { get; private set; }

        private class DeleteCommand : ICommand
        {
            private readonly CityWeather owner;

            public DeleteCommand(CityWeather owner)
            {
                this.owner = owner;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Removing the city raises CollectionChanged, which WeatherModel turns into a
                // DisplayedCityWeathers change. The removal stays unsaved until SaveModel runs.
                WeatherModel.Model.CityWeathers.Remove(owner);
            }
        }
    }
}
