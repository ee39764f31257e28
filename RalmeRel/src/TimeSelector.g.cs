using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of TimeSelector.xaml: the hours the updates begin and end, and Done and Cancel.
    public partial class TimeSelector
    {
        internal LoopingSelector PrimarySelector;
        internal LoopingSelector SecondarySelector;

        private void InitializeComponent()
        {
            PrimarySelector = new LoopingSelector() { Name = "PrimarySelector", ItemTemplate = new DataTemplate(() => Markup.Text("Hour", "")) };
            SecondarySelector = new LoopingSelector() { Name = "SecondarySelector", ItemTemplate = new DataTemplate(() => Markup.Text("Hour", "")) };
            Content = new Grid() { Children = { PrimarySelector, SecondarySelector } };

            ApplicationBar = new ApplicationBar()
            {
                Buttons = { Markup.Button("完成", ApplicationBarIconButton_Click), Markup.Button("取消", ApplicationBarIconButton_Click_1) }
            };
        }
    }
}
