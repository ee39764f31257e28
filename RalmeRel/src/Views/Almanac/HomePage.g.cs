using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel.Views.Almanac
{
    // The markup of HomePage.xaml: a carousel of days, each with its solar and lunar names and the
    // day's advice.
    public partial class HomePage
    {
        internal Pivot AcmanacList;

        private void InitializeComponent()
        {
            AcmanacList = new Pivot()
            {
                Name = "AcmanacList",
                Title = "万年历",
                ItemTemplate = new DataTemplate(() => new StackPanel()
                {
                    Children =
                    {
                        Markup.Text("SolarDate", "SolarDate"),
                        Markup.Text("WeekName", "WeekName"),
                        Markup.Text("LunarYear", "LunarYear"),
                        Markup.Text("LunarMonth", "LunarMonth"),
                        Markup.Text("LunarDay", "LunarDay"),
                        Markup.Text("MonthGZ", "MonthGZ"),
                        Markup.Text("DayGZ", "DayGZ"),
                        Markup.Text("Appropriate", "Appropriate"),
                        Markup.Text("Avoid", "Avoid"),
                        Markup.Text("Favonian", "Favonian"),
                        Markup.Text("Terrible", "Terrible"),
                        Markup.Text("Fetus", "Fetus")
                    }
                })
            };
            AcmanacList.SelectionChanged += AcmanacList_SelectionChanged;
            Content = AcmanacList;

            ApplicationBar = new ApplicationBar() { Buttons = { Markup.Button("日期", ApplicationBarIconButton_Click) } };
        }
    }
}
