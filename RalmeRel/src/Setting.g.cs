using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of Setting.xaml: the weather settings with the links to their selectors and the
    // portal, and the feedback with its draft, the list sent and the send button.
    public partial class Setting
    {
        internal Pivot Pivot;
        internal StackPanel WeatherSetting;
        internal CollectionViewSource FeedbackDataSource;
        internal TextBox textBox;
        internal TextBlock textBlock;

        private void InitializeComponent()
        {
            var portal = new Button() { Name = "PortalButton", Content = "访问门户网站" };
            portal.Click += Button_Click;
            WeatherSetting = new StackPanel()
            {
                Name = "WeatherSetting",
                Children =
                {
                    Markup.Text("UpdateBegin", "UpdateBegin"),
                    Markup.Text("UpdateEnd", "UpdateEnd"),
                    new HyperlinkButton() { Name = "UpdateTimeLink", Content = "更新时段", NavigateUri = new Uri("/TimeSelector.xaml", UriKind.Relative) },
                    Markup.Text("UpdateSplit1", "UpdateSplit1"),
                    new HyperlinkButton() { Name = "UpdateSplit1Link", Content = "今天更新间隔", NavigateUri = new Uri("/SplitTimeSelector.xaml?Type=Today", UriKind.Relative) },
                    Markup.Text("UpdateSplit2", "UpdateSplit2"),
                    new HyperlinkButton() { Name = "UpdateSplit2Link", Content = "明天更新间隔", NavigateUri = new Uri("/SplitTimeSelector.xaml?Type=Tomorrow", UriKind.Relative) },
                    portal
                }
            };

            FeedbackDataSource = new CollectionViewSource();
            textBox = new TextBox() { Name = "textBox" }.Bind(TextBox.TextProperty, "TempContent", BindingMode.TwoWay);
            textBlock = new TextBlock() { Name = "textBlock", Text = "请输入你的建议或意见" };
            var feedbacks = new ListBox()
            {
                Name = "Feedbacks",
                ItemTemplate = new DataTemplate(() => new StackPanel() { Children = { Markup.Text("Content", "Content"), Markup.Text("Reply", "Reply") } })
            };
            feedbacks.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("View") { Source = FeedbackDataSource });

            Pivot = new Pivot()
            {
                Name = "Pivot",
                Title = "设置",
                Items =
                {
                    new PivotItem() { Header = "天气设置", Content = WeatherSetting },
                    new PivotItem() { Header = "意见反馈", Content = new StackPanel() { Children = { textBlock, textBox, feedbacks } } }
                }
            };
            Pivot.SelectionChanged += Pivot_SelectionChanged;
            Content = Pivot;

            // The send button is for the feedback item only.
            ApplicationBar = new ApplicationBar() { IsVisible = false, Buttons = { Markup.Button("发送", ApplicationBarIconButton_Click) } };
        }
    }
}
