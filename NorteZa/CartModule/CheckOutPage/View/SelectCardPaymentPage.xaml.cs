/*
 * Code-behind for a XAML page that intercepts the hardware back button and passes it to the bound
 * view model's asynchronous back handler.
 */
using NorteZa.CartModule.CheckOutPage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.CheckOutPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCardPaymentPage : ContentPage
    {
        public SelectCardPaymentPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // The BindingContext must already be a SelectCardPaymentViewModel, or this cast
            // throws.
            var vm = (SelectCardPaymentViewModel)BindingContext;

            // The override must return a bool synchronously, so the awaited call is posted to the
            // main thread instead of awaited here.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await vm.BackClicked();
            });
            // Returning true cancels the default back navigation, leaving any page change to
            // BackClicked.
            return true;

        }
    }
}
