/*
 * Runs the main page's buttons: the main button calls FreeUpMemory on the shared App.appManager,
 * then asks for a rating if IsRated is false and asks to share if it is true. Declining either
 * prompt shows the interstitial ad that the constructor loads. Rating calls MarkAsRated, which
 * decides the branch the next run of the main button takes. Each handler except sharing catches
 * exceptions and shows the message in an alert.
 */
using System;
using PhoneSpeedImprover.LangResource;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PhoneSpeedImprover.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageView : ContentPage
    {
        public MainPageView()
        {
            // Must run before any element declared in the XAML is touched.
            InitializeComponent();

            // Load interstitial
            MarcTron.Plugin.CrossMTAdmob.Current.LoadInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }

        private async void RateApp_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Marking comes before the store page opens, so later runs of the main button
                // offer sharing instead of rating.
                App.appManager.MarkAsRated();
                await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.example.phonespeedimprover");
            }
            catch (Exception ex)
            {

                await DisplayAlert(Strings.AlertTitle, ex.Message, Strings.Ok);
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The cast needs this handler to be attached to a Button, and it sits outside the try
            // block.
            var button = (Button)sender;
            button.Text = Strings.PleaseWait;
            button.BorderColor = Xamarin.Forms.Color.FromHex("#DAFFEF");
            button.IsEnabled = false;

            await button.ScaleTo(0.9, 1000);

            try
            {
                // Do free up memory method
                App.appManager.FreeUpMemory();

                await button.ScaleTo(1.0, 1000);

                button.Text = Strings.ClickHere;
                button.BorderColor = Xamarin.Forms.Color.FromHex("#64B6AC");
                button.IsEnabled = true;

                // Asking for rating
                if (!App.appManager.IsRated)
                {
                    // DisplayAlert returns true only when the accept button, RateApp, is pressed.
                    var result = await DisplayAlert(Strings.Done, Strings.AboutAppLine2, Strings.RateApp, Strings.Later);

                    if (result)
                        RateApp_Clicked(this, null);
                    else
                        //Show intrstitial
                        MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();
                }
                // Asking to share
                else
                {
                    var result = await DisplayAlert(Strings.Done, Strings.RecommandationMessage, Strings.Share, Strings.Later);

                    if (result)
                        ShareBtn_Clicked(this, null);
                    else
                        //Show intrstitial
                        MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();
                }

              
            }
            catch (Exception ex)
            {
               
                await DisplayAlert(Strings.AlertTitle, ex.Message, Strings.Ok);
            }
        }

        private async void AdditionalTipsBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Choosing Share returns early, so the ad and the tips page appear only after
                // Later is pressed.
                bool share = await DisplayAlert(Strings.AlertTitle, Strings.AboutAppLine1, Strings.Share, Strings.Later);

                // Asking for share
                if (share)
                {
                    ShareBtn_Clicked(this, null);
                    return;
                }

                //Show intrstitial
                MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();

                await Navigation.PushAsync(new AdditionalTipsPage());
            }
            catch (Exception ex)
            {

                await DisplayAlert(Strings.AlertTitle, ex.Message, Strings.Ok);
            }
        }

        private async void ShareBtn_Clicked(object sender, EventArgs e)
        {
            // Callers invoke this async void handler without awaiting it, so their code carries on
            // while the share sheet is open.
            await CrossShare.Current.Share(new ShareMessage
            {
                Title = Strings.AppName,
                Text = Strings.AboutAppLine1,
                Url = "https://play.google.com/store/apps/details?id=com.example.phonespeedimprover"
            });
        }
    }
}
