/*
 * Code-behind of the tips page, whose whole content is built from its embedded XAML by
 * InitializeComponent.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace PhoneSpeedImprover.Views
{
    [DesignTimeVisible(false)]
    public partial class AdditionalTipsPage : ContentPage
    {
        public AdditionalTipsPage()
        {
            InitializeComponent();
        }
    }
}
