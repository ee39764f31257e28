using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace RalmeRel
{
    public partial class TimeSelector : PhoneApplicationPage
    {
        #region constants
        private const string VisibilityGroupName = "VisibilityStates";
        private const string OpenVisibilityStateName = "Open";
        private const string ClosedVisibilityStateName = "Closed";

        // Key to use when navigating to this page with a DateTime as the PickerValue property
        private const string StateKey_Value = "DateTimePickerPageBase_State_Value";
        #endregion constants

        private Storyboard _closedStoryboard;
        /// <summary>
        /// The primary source holds the update begin hour and the secondary the update end hour.
        /// </summary>
        private DataSource _primaryDataSource;
        private DataSource _secondaryDataSource;

        #region public methods
        public TimeSelector()
        {
            InitializeComponent();
            PrimarySelector.DataSource = _primaryDataSource = new DataSource();
            SecondarySelector.DataSource = _secondaryDataSource = new DataSource();
            InitializeDateTimePickerPage();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The stored hours are loaded each time the page is shown, so values left by an
            // earlier cancel never carry over.
            _primaryDataSource.SelectedItem = RalmeRel.ViewModels.Weather.WeatherSettingModel.Instance.UpdateBegin;
            _secondaryDataSource.SelectedItem = RalmeRel.ViewModels.Weather.WeatherSettingModel.Instance.UpdateEnd;
            base.OnNavigatedTo(e);
        }
        #endregion public methods

        #region private methods
        /// <summary>
        /// Sets up the Open and Closed animations and initial visibility
        /// </summary>
        protected void InitializeDateTimePickerPage()
        {
            PrimarySelector.IsExpandedChanged += OnSelectorIsExpandedChanged;
            SecondarySelector.IsExpandedChanged += OnSelectorIsExpandedChanged;
            // The visual states are read from the first visual child. If it or a Closed storyboard
            // is missing, closing navigates back immediately.
            FrameworkElement rootVisual = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;

            if (null != rootVisual)
            {
                foreach (VisualStateGroup group in VisualStateManager.GetVisualStateGroups(rootVisual))
                {
                    if (VisibilityGroupName == group.Name)
                    {
                        foreach (VisualState state in group.States)
                        {
                            // Only the Closed storyboard is hooked, and its completion is what
                            // pops the page.
                            if (ClosedVisibilityStateName == state.Name && null != state.Storyboard)
                            {
                                _closedStoryboard = state.Storyboard;
                                _closedStoryboard.Completed += OnClosedStoryboardCompleted;
                            }
                        }
                    }
                }
            }

            VisualStateManager.GoToState(this, OpenVisibilityStateName, true);
        }

        // Event handler for Looping Selectors. Always display two expanded items.
        private void OnSelectorIsExpandedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Collapse events are ignored. Expanding one selector sets the other's IsExpanded to
            // false.
            if ((bool)e.NewValue)
            {
                PrimarySelector.IsExpanded = sender == PrimarySelector;
                SecondarySelector.IsExpanded = sender == SecondarySelector;
            }
        }

        // Event handler for the Done button's Click event
        protected void OnDoneButtonClick(object sender, EventArgs e)
        {
            // Settings change only on Done; Cancel and Back leave them as they were. SelectedItem
            // must hold an int or the cast throws.
            RalmeRel.ViewModels.Weather.WeatherSettingModel.Instance.UpdateBegin = (int)_primaryDataSource.SelectedItem;
            RalmeRel.ViewModels.Weather.WeatherSettingModel.Instance.UpdateEnd = (int)_secondaryDataSource.SelectedItem;
            ClosePickerPage();
        }

        // Event handler for the Cancel button's Click event
        protected void OnCancelButtonClick(object sender, EventArgs e)
        {
            ClosePickerPage();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            // Workaround to overcome jump in animation. after canceling event.
            e.Cancel = true;
            // The back key is cancelled so the Closed animation plays before GoBack runs.
            ClosePickerPage();
        }

        /// <summary>
        /// Transitions out by going to the Closed visibility state.  Once the
        /// Storyboard completes, the navigation will be popped.
        /// </summary>
        private void ClosePickerPage()
        {
            if (null != _closedStoryboard)
            {
                VisualStateManager.GoToState(this, ClosedVisibilityStateName, true);
            }
            else
            {
                // Passing nulls is fine because the handler ignores both arguments.
                OnClosedStoryboardCompleted(null, null);
            }
        }

        /// <summary>
        /// Handler for when the Closed storyboard completes
        /// </summary>
        private void OnClosedStoryboardCompleted(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        // Raised when the done button on the page is clicked.
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            this.OnDoneButtonClick(sender, e);
        }

        // Raise when the cancel button on the page is clicked.
        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            this.OnCancelButtonClick(sender, e);
        }
        #endregion private methods
    }
}
