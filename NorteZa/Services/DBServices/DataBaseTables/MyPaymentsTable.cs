using SQLite;

namespace NorteZa.Services.DBServices.DataBaseTables
{
    /// <summary>
    /// A utility payment the shopper saved to pay again ("My payments"). The ids of the payment
    /// category, mode and mode details are kept as text.
    /// </summary>
    public class MyPaymentsTable
    {
        /// <summary>
        /// A new GUID per saved payment; the upsert finds and updates rows by it.
        /// </summary>
        [PrimaryKey]
        public string ID { get; set; }

        /// <summary>
        /// The payment mode details id.
        /// </summary>
        public string ITEM_ID { get; set; }

        public string PAYMENT_MODE_ID { get; set; }

        public string PAYMENT_CATEGORY_ID { get; set; }

        /// <summary>
        /// The payment mode's (biller's) name.
        /// </summary>
        public string TITLE { get; set; }

        public string DESCRIPTION { get; set; }

        /// <summary>
        /// The amount to pay; 0 when none was entered.
        /// </summary>
        public double AMOUNT { get; set; }

        /// <summary>
        /// The account number (or other reference) the payment is for.
        /// </summary>
        public string DETAILS_VALUE { get; set; }

        public string ICON_SOURCE { get; set; }

        /// <summary>
        /// The smallest and largest amount the payment mode accepts.
        /// </summary>
        public double MIN_VALUE { get; set; }

        public double MAX_VALUE { get; set; }
    }
}
