/*
 * Empty view model for the payment web view page that adds nothing to BaseViewModel.
 */
using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.CartModule.TempWebViewPage.ViewModel
{
    public class PaymentWebViewPageViewModel:BaseViewModel
    {
        public PaymentWebViewPageViewModel()
        {
        }
    }
}
