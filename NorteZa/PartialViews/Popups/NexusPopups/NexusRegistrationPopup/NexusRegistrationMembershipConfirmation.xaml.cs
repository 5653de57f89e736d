/*
 * A popup page built on the Rg.Plugins.Popup PopupPage, whose content comes entirely from its
 * compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRegistrationMembershipConfirmation : PopupPage
    {
        public NexusRegistrationMembershipConfirmation()
        {
            // Builds the controls declared in the XAML; without this call the popup would show no
            // content.
            InitializeComponent();
        }
    }
}
