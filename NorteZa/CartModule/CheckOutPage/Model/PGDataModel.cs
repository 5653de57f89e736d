/*
 * Groups an order id, its total as a string, a payment type, a page name and a card type id.
 */
using NorteZa.Helpers;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class PGDataModel
    {
        public string OrderId { get; set; }
        public string totalAmount { get; set; }
        public PublicEnums.PaymentType PaymentType { get; set; }
        public string RedirectedPage { get; set; }
        public string CardTypeId { get; set; }
    }
}
