/*
 * Bundles the inputs for a card payment: mobile number, cart summary, utility payment rows, a
 * transaction reference, redemption amounts, change and a donation flag.
 */
using NorteZa.UtilityModule.Model;
using System.Collections.ObjectModel;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class SelectCardPaymentModel
    {
        public string CustomerMobileNo { get; set; }
        public CartAmountSummaryModel CartData { get; set; }
        public ObservableCollection<MyPaymentsDetailsModel> UtilityData { get; set; }

        public string TrxReferance { get; set; }

        public bool IsNexusRedemOption { get; set; }

        public double NexusAmount { get; set; }

        public double ChangeMoney { get; set; }

        public PaymentCategory PaymentCategory { get; set; }
        public bool IsDonation { get; set; }

        /// <summary>
        /// The only constructor requires PaymentCategory, so it is always set when an instance is
        /// created.
        /// </summary>
        public SelectCardPaymentModel(PaymentCategory paymentCategory)
        {
            this.PaymentCategory = paymentCategory;
        }
    }
}
