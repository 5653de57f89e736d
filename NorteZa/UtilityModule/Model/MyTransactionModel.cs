/*
 * Carries one transaction's details for display, with every value, amounts and dates included,
 * kept as a string, so this class does no numeric or date parsing.
 */
namespace NorteZa.UtilityModule.Model
{
    public class MyTransactionModel
    {
        public MyTransactionModel()
        {
        }

        /// <summary>
        /// Auto-properties with no change notification, so a bound view won't see edits made after
        /// binding.
        /// </summary>
        public string TransactionId { get; set; }
        public string TransactionType { get; set; }
        public string TransactionAmount { get; set; }
        public string TransactionDate { get; set; }
        public string PaymentType { get; set; }
        public string ReferenceNumber { get; set; }
        public string AccountNumber { get; set; }
        public string TransactionValue { get; set; }
        public string ConvenienceFee { get; set; }
        public string ServiceCharge { get; set; }



    }
}
