using Microsoft.Phone.Shell;

namespace RalmeRel
{
    // The markup of App.xaml: the phone's lifetime events go to App's handlers.
    public partial class App
    {
        private void InitializeComponent()
        {
            var service = new PhoneApplicationService();
            service.Launching += Application_Launching;
            service.Closing += Application_Closing;
            service.Activated += Application_Activated;
            service.Deactivated += Application_Deactivated;
            ApplicationLifetimeObjects.Add(service);
        }
    }
}
