/*
 * Checkout enums: CardType and PaymentCategory fix their integer values, and TransactionType keeps
 * its lowercase member names.
 */
namespace NorteZa.CartModule.CheckOutPage.Model
{
    public enum CardType
    {
        VisaMaster = 0,
        Amex = 1
    }

    public enum PaymentCategory
    {
        Cart = 0,
        Utility = 1
    }

    public enum TransactionType
    {
        sale,
        authorization
    }
}
