/*
 * Sets up the phone application and ties the weather model and the Api analytics calls to its
 * lifecycle events. Launching and Activated both initialise the weather model, refresh its
 * calendar and start an Api session. Deactivated and Closing both save the model. The navigation
 * frame is built without becoming the RootVisual, so the splash screen stays up until
 * CompleteInitializePhoneApplication installs the frame on the first navigation and then unhooks
 * itself. Navigation failures and unhandled exceptions break into an attached debugger, are passed
 * to Api.LogError and are marked handled.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalmeRel.Business;
using RalmeRel.Entities.Area;
using RalmeRel.ViewModels.Weather;
using FlurryWP7SDK;

namespace RalmeRel
{
    public partial class App : Application
    {
        private const string FlurryApiKey = "YOUR_FLURRY_API_KEY";

        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            // The area provider is registered before XAML initialisation and frame creation, so it
            // is already set when the rest of startup runs.
            AreaProviderFactory.SetProvider(new AreaProvider());
            UnhandledException += Application_UnhandledException;

            InitializeComponent();

            InitializePhoneApplication();

            // Only while debugging: show the frame-rate counter and turn off idle detection so the
            // phone does not lock during a debug session.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // InitModel must run before Model is read on the next line; Activated repeats this
            // same sequence.
            WeatherModel.InitModel();
            WeatherModel.Model.RefreshCalendar();
            Api.StartSession(FlurryApiKey);
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            WeatherModel.InitModel();
            WeatherModel.Model.RefreshCalendar();
            Api.StartSession(FlurryApiKey);
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Saving here as well as in Closing matters because a deactivated app can be ended
            // without Closing ever being raised.
            WeatherModel.Model.SaveModel();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            WeatherModel.Model.SaveModel();
            Api.LogPageView();
        }

        #region Phone application initialization

        /// <summary>
        /// Guards InitializePhoneApplication so the frame and its handlers are created only once.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            // The full exception text is shown to the user before it is logged, and Handled stops
            // the failure from propagating further.
            MessageBox.Show(e.Exception.ToString());
            Api.LogError(e.Exception.Message, e.Exception);
            e.Handled = true;
        }

        private void Application_UnhandledException(object sender, System.Windows.ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
            Api.LogError(e.ExceptionObject.Message, e.ExceptionObject);
            // Setting Handled keeps the application running after any unhandled exception instead
            // of letting it terminate.
            e.Handled = true;
        }

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            // This one-shot handler is attached first, so the frame becomes the root visual on the
            // first Navigated event.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.Navigating += RootFrame_Navigating;
            RootFrame.Navigated += RootFrame_Navigated;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        void RootFrame_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        void RootFrame_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            Api.LogPageView();
            // Every navigation logs a page view, but only forward (New) navigations with content
            // also log the page's type name as an event. Back navigations therefore produce no
            // event.
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.New && e.Content != null)
            {
                Api.LogEvent(e.Content.GetType().Name, true);
            }
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
