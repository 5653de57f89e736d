/*
 * Code-behind for a XAML page compiled at build time. The constructor only loads that layout and
 * sets no bindings or handlers.
 */
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.CheckOutPage.View;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.DateTimeSelection.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryTimeSelectionPage : ContentPage
    {
        public DeliveryTimeSelectionPage()
        {
            InitializeComponent();

        }
    }
}
