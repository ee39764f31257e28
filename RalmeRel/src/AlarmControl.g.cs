using System.Windows;
using System.Windows.Controls;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of AlarmControl.xaml: the alarms of a CityWeather.
    public partial class AlarmControl
    {
        private void InitializeComponent()
        {
            Content = new ItemsControl()
            {
                Name = "Alarms",
                ItemTemplate = new DataTemplate(() => new StackPanel()
                {
                    Children = { Markup.Text("AlarmTitle", "Recdata.warning.alarmDes"), Markup.Text("AlarmContent", "Recdata.warning.content") }
                })
            }.Bind(ItemsControl.ItemsSourceProperty, "Alarms");
        }
    }
}
