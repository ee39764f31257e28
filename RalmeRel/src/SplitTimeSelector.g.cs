using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of SplitTimeSelector.xaml: the split time in hours, and Done and Cancel.
    public partial class SplitTimeSelector
    {
        internal LoopingSelector PrimarySelector;

        private void InitializeComponent()
        {
            PrimarySelector = new LoopingSelector() { Name = "PrimarySelector", ItemTemplate = new DataTemplate(() => Markup.Text("Hours", "")) };
            Content = new Grid() { Children = { PrimarySelector } };

            ApplicationBar = new ApplicationBar()
            {
                Buttons = { Markup.Button("完成", ApplicationBarIconButton_Click), Markup.Button("取消", ApplicationBarIconButton_Click_1) }
            };
        }
    }
}
