/*
 * Checkout kinds with fixed values: Utility is 0 and CartCheckout is 1.
 */
namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    public enum CheckoutType
    {
        Utility = 0,
        CartCheckout = 1
    }
}
