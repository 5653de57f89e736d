/*
 * Xamarin.Forms page code-behind whose constructor only loads the page's XAML-defined layout.
 */
using Xamarin.Forms;

namespace NorteZa.CartModule.RefundOptionPage.View
{
    public partial class RefundOptionDeliveryPage : ContentPage
    {
        public RefundOptionDeliveryPage()
        {
            // Builds the XAML-declared elements, so named controls exist only after this call.
            InitializeComponent();
        }
    }
}
