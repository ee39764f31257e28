/*
 * Picker page for an update interval in half-hour steps, from 0.5 to 24. The Type query value
 * chooses whether the page edits WeatherSettingModel.UpdateSplit1 ("Today") or UpdateSplit2. A
 * single LoopingSelector is driven by SplitDataSource, which wraps around at both ends. The page
 * enters the Open visual state on creation. Done, Cancel and the back key all close it through the
 * Closed state's storyboard, whose completion navigates back. Only Done writes the selected value
 * to the settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;
using System.ComponentModel;
using RalmeRel.ViewModels.Weather;

namespace RalmeRel
{
    public partial class SplitTimeSelector : PhoneApplicationPage
    {
        /// <summary>
        /// Static, so it is shared by all instances; each navigation to the page overwrites it and
        /// Done reads it.
        /// </summary>
        public static string Type { set; get; }
        public SplitTimeSelector()
        {
            InitializeComponent();
            this.PrimarySelector.DataSource = this._primaryDataSource = new SplitDataSource();

            this.InitializeDateTimePickerPage();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The page needs a Type query value; "Today" selects UpdateSplit1, and any other value
            // selects UpdateSplit2.
            Type = this.NavigationContext.QueryString["Type"];
            _primaryDataSource.SelectedItem = Type == "Today" ? WeatherSettingModel.Instance.UpdateSplit1:WeatherSettingModel.Instance.UpdateSplit2;
            base.OnNavigatedTo(e);
        }

        private const string VisibilityGroupName = "VisibilityStates";
        private const string OpenVisibilityStateName = "Open";
        private const string ClosedVisibilityStateName = "Closed";

        private const string StateKey_Value = "DateTimePickerPageBase_State_Value";


        private Storyboard _closedStoryboard;
        private SplitDataSource _primaryDataSource;

        protected void InitializeDateTimePickerPage()
        {

            this.PrimarySelector.IsExpanded = true;
            this.PrimarySelector.IsExpandedChanged += new DependencyPropertyChangedEventHandler(OnSelectorIsExpandedChanged);

            // Use the parent to find the related root
            FrameworkElement root = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
            if (null != root)
            {
                foreach (VisualStateGroup group in VisualStateManager.GetVisualStateGroups(root))
                {
                    if (VisibilityGroupName == group.Name)
                    {
                        foreach (VisualState state in group.States)
                        {
                            // Hooking Completed makes the page navigate back only after the close
                            // animation has played.
                            if (ClosedVisibilityStateName == state.Name && null != state.Storyboard)
                            {
                                this._closedStoryboard = state.Storyboard;
                                this._closedStoryboard.Completed += new EventHandler(this.OnClosedStoryboardCompleted);
                            }
                        }
                    }
                }
            }


            VisualStateManager.GoToState(this, OpenVisibilityStateName, true);
        }

        protected void OnDoneButtonClick(object sender, EventArgs e)
        {
            if (Type == "Today")
            {
                // SelectedItem holds a boxed decimal, so it is unboxed before being stored.
                WeatherSettingModel.Instance.UpdateSplit1 = (decimal)this._primaryDataSource.SelectedItem;
            }
            else
            {
                WeatherSettingModel.Instance.UpdateSplit2 = (decimal)this._primaryDataSource.SelectedItem;
            }
            this.ClosePickerPage();
        }

        protected void OnCancelButtonClick(object sender, EventArgs e)
        {
            this.ClosePickerPage();
        }

        private void OnSelectorIsExpandedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isExpanded = (bool)e.NewValue;
            if (isExpanded)
            {
                // Acts only when a selector expands, and keeps PrimarySelector expanded only when
                // it is the sender.
                this.PrimarySelector.IsExpanded = sender == this.PrimarySelector;
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Cancels the default back navigation so the close animation can run; GoBack follows
            // when it completes.
            e.Cancel = true;

            this.ClosePickerPage();
        }

        private void ClosePickerPage()
        {
            if (null != this._closedStoryboard)
            {
                VisualStateManager.GoToState(this, ClosedVisibilityStateName, true);
            }
            else
            {
                // With no Closed storyboard found, the page goes back at once instead of waiting
                // for an animation.
                this.OnClosedStoryboardCompleted(null, null);
            }
        }

        private void OnClosedStoryboardCompleted(object sender, EventArgs e)
        {

            this.NavigationService.GoBack();
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            this.OnDoneButtonClick(sender, e);
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            this.OnCancelButtonClick(sender, e);
        }
    }

    /// <summary>
    /// Supplies the picker's neighbouring values in 0.5 steps. The sequence runs from 0.5 up to 24
    /// and wraps around in both directions.
    /// </summary>
    class SplitDataSource : ILoopingSelectorDataSource
    {
        public object GetNext(object relativeTo)
        {
            decimal current = (decimal)relativeTo;
            return this.GetRelativeTo(current, 0.5m);
        }

        public object GetPrevious(object relativeTo)
        {
            decimal current = (decimal)relativeTo;
            return this.GetRelativeTo(current, -0.5m);
        }

        protected decimal? GetRelativeTo(decimal relative, decimal delta)
        {
            int max = 48;
            // Works in half-hour units modulo 48, and adding max keeps the left operand
            // non-negative. For example, 24 + 0.5 gives (48 + 1 + 48) % 48 / 2 = 0.5, and 0.5 -
            // 0.5 gives 48 % 48 = 0.
            decimal? result = (relative*2 + delta*2 + max)%max/2;
            if (result == 0)
            {
                // A zero result stands for 24, so 23.5 + 0.5 gives 24 rather than 0.
                result = 24;
            }

            if (result < 0 || max <= result)
            {
                return null;
            }
            return result;
        }

        private decimal? _selectedItem;

        public object SelectedItem
        {
            get { return this._selectedItem; }

            set
            {
                // Raises SelectionChanged only on a real change; a value that is not a decimal is
                // stored as null.
                if ((value as decimal?) != this._selectedItem)
                {
                    object oldValue = this._selectedItem;
                    this._selectedItem = value as decimal?;

                    if (null != this.SelectionChanged)
                    {
                        this.SelectionChanged(this, new SelectionChangedEventArgs(new[] { oldValue }, new object[] { this._selectedItem }));
                    }

                }
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
