/*
 * Holds string constants naming exception or validation kinds; each value equals its field name
 * except NotAvailable and HolidayItem.
 */
namespace NorteZa.Helpers.Settings
{
    public class ExTypes
    {
        public const string OutOfStock = "OutOfStock";
        public const string PriceChange = "PriceChange";
        public const string InvalidPromotion = "InvalidPromotion";
        public const string InvalidDiscountedQty = "InvalidDiscountedQty";
        /// <summary>
        /// This value differs from the field name, so compare against the constant rather than
        /// retyping the name as a literal.
        /// </summary>
        public const string NotAvailable = "ItemNotAvailable";
        public const string ValidateAge = "ValidateAge";
        public const string ValidateTimePeriodForLiquorItems = "ValidateTimePeriodForLiquorItems";
        public const string AgeNotMatch = "AgeNotMatch";
        public const string HolidayItem = "ItemHolidayUnavailability";
        public const string ExceedMaxQtyException = "ExceedMaxQtyException";

    }
}
