using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel.Views.Common
{
    // The markup of DatePickerPage.xaml: year, month and day selectors whose items show their
    // lunar labels, and Done and Cancel.
    public partial class DatePickerPage
    {
        internal Rectangle SystemTrayPlaceholder;
        internal LoopingSelector PrimarySelector;
        internal LoopingSelector SecondarySelector;
        internal LoopingSelector TertiarySelector;

        private static LoopingSelector Selector(string name, string number, string lunar)
        {
            return new LoopingSelector()
            {
                Name = name,
                ItemTemplate = new DataTemplate(() => new StackPanel() { Children = { Markup.Text("Number", number), Markup.Text("Lunar", lunar) } })
            };
        }

        private void InitializeComponent()
        {
            SystemTrayPlaceholder = new Rectangle() { Name = "SystemTrayPlaceholder" };
            PrimarySelector = Selector("PrimarySelector", "YearNumber", "LunarYearName");
            SecondarySelector = Selector("SecondarySelector", "MonthNumber", "LunarMonthName");
            TertiarySelector = Selector("TertiarySelector", "DayNumber", "LunarDayName");
            Content = new StackPanel()
            {
                Children = { SystemTrayPlaceholder, new Grid() { Children = { PrimarySelector, SecondarySelector, TertiarySelector } } }
            };

            ApplicationBar = new ApplicationBar()
            {
                Buttons = { Markup.Button("完成", ApplicationBarIconButton_Click), Markup.Button("取消", ApplicationBarIconButton_Click_1) }
            };
        }
    }
}
