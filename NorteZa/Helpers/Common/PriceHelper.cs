using NorteZa.Utills;

namespace NorteZa.Helpers.Common
{
    /// <summary>
    /// Reads the numbers back out of display prices such as "Rs. 1,250.00".
    /// </summary>
    public static class PriceHelper
    {
        /// <summary>
        /// "Rs. 1,250.00" gives "1250.00"; null gives "".
        /// </summary>
        public static string ExtractPrice(string priceString)
        {
            return priceString.ExtractPrice();
        }

        /// <summary>
        /// Blank or unreadable text gives 0.
        /// </summary>
        public static double GetValueDouble(string value)
        {
            return value.GetValueDouble();
        }
    }
}
