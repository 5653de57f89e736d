/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryPickupPage : ContentPage
    {
        public DeliveryPickupPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
