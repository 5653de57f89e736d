/*
 * Holds one transaction's amount, customer mobile number, TrxPointsRedeemed, a card payment
 * selection, customer id and store code.
 */
using NorteZa.CartModule.CheckOutPage.Model;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class RedemptionData
    {
        public double trxAmount { get; set; }
        public string custMobileNo { get; set; }
        public double TrxPointsRedeemed { get; set; }
        public SelectCardPaymentModel CardPaymentModel { get; set; }
        public string CustomerId { get; set; }
        public string StoreCode { get; set; }
    }
}
