/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.ContactlessDelivery.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactlessDeliveryOptionPage : ContentPage
    {
        public ContactlessDeliveryOptionPage()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
