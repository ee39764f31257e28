/*
 * Settings page with a pivot whose second item handles feedback. A "feedback" query key selects
 * that item. The weather pane binds to the WeatherSettingModel singleton. Feedback data is
 * initialised on the thread pool, bound to controls through the Dispatcher, and then refreshed on
 * the worker. Leaving the page queues a save. The application bar, which holds the send button,
 * appears only on the feedback item.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalmeRel.ViewModels.Feedback;
using Microsoft.Phone.Tasks;
using RalmeRel.ViewModels.Weather;

namespace RalmeRel
{
    public partial class Setting : PhoneApplicationPage
    {
        public Setting()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the portal page in the phone's web browser.
            var webTask = new WebBrowserTask()
            {
                URL = "http://portal.example"
            };
            webTask.Show();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Any other key value is ignored, and the pivot keeps its default selection.
            if (NavigationContext.QueryString.ContainsKey("key"))
            {
                string key = NavigationContext.QueryString["key"];
                switch (key)
                {
                    case "feedback":
                        Pivot.SelectedIndex = 1;
                        break;
                    default:
                        break;
                }
            }

            WeatherSetting.DataContext = WeatherSettingModel.Instance;

            WaitCallback callBack = new WaitCallback((o) => 
            {
                FeedbackModel.InitModel();

                // Controls may only be touched on the UI thread, so the bindings are marshalled
                // there. RefreshModel then continues on the worker without waiting for them.
                Dispatcher.BeginInvoke(() => 
                {
                    FeedbackDataSource.Source = FeedbackModel.Model.Feedbacks;
                    textBox.DataContext = FeedbackModel.Model;
                    // The hint text is shown only while there is no draft content in TempContent.
                    textBlock.Visibility = string.IsNullOrEmpty(FeedbackModel.Model.TempContent) ? 
                        System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                });
                
                FeedbackModel.Model.RefreshModel();
            });
            System.Threading.ThreadPool.QueueUserWorkItem(callBack);

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            WaitCallback callBack = new WaitCallback((o) =>
            {
                // The save runs in the background. Navigation does not wait for it to finish.
                FeedbackModel.Model.SaveModel();
            });
            System.Threading.ThreadPool.QueueUserWorkItem(callBack);

            base.OnNavigatedFrom(e);
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Empty or whitespace-only text is rejected. The length check below then allows at
            // most 140 characters, so 140 is sent and 141 is refused.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                MessageBox.Show("请输入你要反馈的建议或意见。");
                return;
            }

            if (textBox.Text.Length>140)
            {
                MessageBox.Show("您输入的内容超过140个字符了。");
                return;
            }

            FeedbackModel.Model.SendFeedback(textBox.Text);
            // Visibility is recomputed after sending because SendFeedback may change TempContent.
            textBlock.Visibility = string.IsNullOrEmpty(FeedbackModel.Model.TempContent) ? 
                System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Pivot p = sender as Pivot;

            // Index 1 is the feedback item, the same index the "feedback" query key selects.
            if (p.SelectedIndex == 1)
            {
                this.ApplicationBar.IsVisible = true;
            }
            else
            {
                this.ApplicationBar.IsVisible = false;
            }
        }
    }
}
