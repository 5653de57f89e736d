/*
 * Code-behind for a Xamarin.Forms page whose content is loaded from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.DonationCardPage
{
    public partial class DonationPage : ContentPage
    {
        public DonationPage()
        {
            InitializeComponent();
        }
    }
}
