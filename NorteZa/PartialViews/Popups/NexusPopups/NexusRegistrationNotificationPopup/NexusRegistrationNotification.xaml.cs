/*
 * A popup page whose whole layout comes from its XAML, which is compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NexusRegistrationNotification : PopupPage
    {
        public NexusRegistrationNotification()
        {
            // Builds the XAML-defined content, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
