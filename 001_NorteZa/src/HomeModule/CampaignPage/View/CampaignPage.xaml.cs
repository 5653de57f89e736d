using NorteZa.HomeModule.CampaignPage.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorteZa.CommonModule.Utilities;
using NorteZa.HomeModule.WhatsOnPromotions.ViewModel;
using Rg.Plugins.Popup.Services;
using NorteZa.HomeModule.Product.ViewModel;

namespace NorteZa.HomeModule.CampaignPage.View
{
    public partial class CampaignPage : ContentPage
    {
        public CampaignPage()
        {
            // Loads the paired XAML layout; without this call, the page stays blank and named
            // elements stay null.
            InitializeComponent();
   
        }
    }
}
