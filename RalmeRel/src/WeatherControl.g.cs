using System.Windows.Controls;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of WeatherControl.xaml: the six days' forecast of a CityWeather.
    public partial class WeatherControl
    {
        private void InitializeComponent()
        {
            var days = new StackPanel() { Children = { Markup.Text("Date", "Weather.Fwd.tqyb.date_y") } };
            for (int i = 1; i <= 6; i++)
            {
                days.Children.Add(Markup.Text("Weather" + i, "Weather.Fwd.tqyb.weather" + i));
                days.Children.Add(Markup.Text("Temp" + i, "Weather.Fwd.tqyb.temp" + i));
            }
            Content = days;
        }
    }
}
