/*
 * Collects a payer's choices for one payment: refund type, card saving, token, currency and rate,
 * redemption settings, merchant details, change amount and a donation flag.
 */
using System.Collections.ObjectModel;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class PayModel
    {
        public string RefundType { get; set; }
        public bool IsSaveCard { get; set; }
        public string PaymentToken { get; set; }
        public string Currency { get; set; }
        public double Rate { get; set; }

        public RedeemType RedeemType { get; set; }
        public bool IsNexusRedeemPayment { get; set; }
        public string NexusReferenceId { get; set; }

        /// <summary>
        /// ObservableCollection lets bound views see items being added and removed.
        /// </summary>
        public ObservableCollection<MerchantDetails> MerchantProperty { get; set; }
        public double ChangeMoney { get; set; }

        public bool IsDonation { get; set; }
    }
}
