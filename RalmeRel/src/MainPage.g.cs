using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of MainPage.xaml: a pivot item for each displayed city with its current
    // conditions, forecast and alarms.
    public partial class MainPage
    {
        internal Pivot pivot;

        private void InitializeComponent()
        {
            pivot = new Pivot()
            {
                Name = "pivot",
                Title = "黄历天气",
                ItemTemplate = new DataTemplate(() => new StackPanel()
                {
                    Children =
                    {
                        Markup.Text("CityName", "City.Name"),
                        new ActualWeatherControl(),
                        new WeatherControl(),
                        new AlarmControl()
                    }
                })
            }.Bind(ItemsControl.ItemsSourceProperty, "DisplayedCityWeathers");
            Content = pivot;

            ApplicationBar = new ApplicationBar()
            {
                Buttons = { Markup.Button("管理", ApplicationBarIconButton_Click), Markup.Button("刷新", ApplicationBarIconButton_Click_1) },
                MenuItems = { Markup.MenuItem("万年历", ApplicationBarMenuItem_Click), Markup.MenuItem("设置", ApplicationBarMenuItem_Click_1), Markup.MenuItem("意见反馈", ApplicationBarMenuItem_Click_2) }
            };
        }
    }
}
