using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// Popup that suggests places as the shopper types and hands the chosen one back.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NearbyLocationSearchPopupView : PopupPage
    {
        public NearbyLocationSearchPopupView()
        {
            InitializeComponent();
        }
    }
}
