using System.Windows.Controls;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of ActualWeatherControl.xaml: the current conditions of a CityWeather.
    public partial class ActualWeatherControl
    {
        private void InitializeComponent()
        {
            Content = new StackPanel()
            {
                Children =
                {
                    Markup.Text("Temp", "Weather.Awd.tqsk.temp"),
                    Markup.Text("Weather", "Weather.Awd.tqsk.weather"),
                    Markup.Text("Wind", "Weather.Awd.tqsk.fx"),
                    Markup.Text("WindForce", "Weather.Awd.tqsk.fl"),
                    Markup.Text("Humidity", "Weather.Awd.tqsk.sd"),
                    Markup.Text("Time", "Weather.Awd.tqsk.time")
                }
            };
        }
    }
}
