namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// A payment about to be paid by card, with its fees; the amounts are text formatted with two
    /// decimals, e.g. "1250.50".
    /// </summary>
    public class MyPaymentsDetailsModel
    {
        public string PaymentModeDetailsId { get; set; }
        public string PaymentModeId { get; set; }
        public string PaymentCategoryId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The account number (or other reference) the payment is for.
        /// </summary>
        public string PhoneNumber { get; set; }
        public string IconSource { get; set; }
        public string Amount { get; set; }
        public string ConvinienceFee { get; set; }
        public string ServiceFee { get; set; }
        public string TotalAmount { get; set; }
    }
}
