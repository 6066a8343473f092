/*
 * Shows the about page, whose rate button records the app as rated and then opens its store
 * listing in a browser.
 */
using System;
using System.ComponentModel;
using PhoneSpeedImprover.LangResource;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PhoneSpeedImprover.Views
{
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
        
		void RateApp_Clicked(object sender, EventArgs e)
		{
			App.appManager.MarkAsRated();
			// OpenAsync is not awaited, so the handler returns without waiting for the browser to
			// open.
			Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.torlavex.phonespeedimprover");
		}
    }
}
