/*
 * An empty class; its only member is a parameterless constructor.
 */
namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class CheckoutClickNCollectModel
    {
        public CheckoutClickNCollectModel()
        {
        }
    }
}
