/*
 * Code-behind for the Nexus redemption page, whose constructor only loads the page's XAML layout.
 */
using System.Runtime.CompilerServices;
using NorteZa.NexusModule.NexusRedemption.ViewModel;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRedemption.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRedemptionPage : ContentPage
    {
        public NexusRedemptionPage()
        {
            // This call must run before any named XAML element is read, because it is what sets
            // those fields.
            InitializeComponent();
        }
    }
}
