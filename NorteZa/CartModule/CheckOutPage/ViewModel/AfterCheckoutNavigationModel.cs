/*
 * Carries what the thank-you page needs after checkout: the checkout type, fixed by the
 * constructor and read-only afterwards, and the payment request, which may stay null.
 */
using NorteZa.CartModule.CheckOutPage.Model;
namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    public class AfterCheckoutNavigationModel
    {
        private CheckoutType _currentCheckoutType;
        public CheckoutType CurrentCheckoutType
        {
            get {
                return _currentCheckoutType;
            }
        }

        public PaymentRequestModel CheckoutNavData { get; set; }

        public AfterCheckoutNavigationModel(CheckoutType checkoutType)
        {
            _currentCheckoutType = checkoutType;
        }
    }
}
