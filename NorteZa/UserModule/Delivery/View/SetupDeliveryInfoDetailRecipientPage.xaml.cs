/*
 * Xamarin.Forms page with no code of its own; its layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupDeliveryInfoDetailRecipientPage : ContentPage
    {
        public SetupDeliveryInfoDetailRecipientPage()
        {
            // Builds the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
