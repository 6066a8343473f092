using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PhoneSpeedImprover.Views;
using PhoneSpeedImprover.Models;

namespace PhoneSpeedImprover
{
    public partial class App : Application
    {
        public static AppManager appManager;

        public App()
        {
            InitializeComponent();

            MainPage = new MainPage();

            // Assigned after MainPage is built, so anything MainPage's constructor reads from
            // appManager is still null; each new App replaces the shared instance.
            appManager = new AppManager();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
