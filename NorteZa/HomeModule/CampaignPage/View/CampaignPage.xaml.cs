/*
 * Code-behind for a Xamarin.Forms content page; its constructor only loads the XAML layout.
 */
using NorteZa.HomeModule.CampaignPage.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace NorteZa.HomeModule.CampaignPage.View
{
    public partial class CampaignPage : ContentPage
    {
        public CampaignPage()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
   
        }
    }
}
