/*
 * Code-behind for a XAML-compiled Xamarin.Forms page: the constructor loads its layout, and when a
 * date is selected, the handler below takes focus off the date picker.
 */
using NorteZa.CartModule.CheckOutPage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace NorteZa.CartModule.CheckOutPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckoutClickNCollectPage : ContentPage
    {
        public CheckoutClickNCollectPage()
        {
            InitializeComponent();
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            DatePicker.Unfocus();
        }
    }
}
