using System.Globalization;
using System.Text;

namespace NorteZa.Utills
{
    /// <summary>
    /// Extension methods for reading the numbers back out of display prices.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Keeps only the number of a display price: "Rs. 1,250.00" gives "1250.00". The digits,
        /// the minus sign and the current culture's decimal separator are kept. Null gives "".
        /// </summary>
        public static string ExtractPrice(this string priceString)
        {
            if (string.IsNullOrEmpty(priceString))
            {
                return string.Empty;
            }
            var format = CultureInfo.CurrentCulture.NumberFormat;
            var number = new StringBuilder();
            // The currency text may contain a full stop ("Rs."), so a separator only counts once
            // a digit has been seen.
            bool seenDigit = false;
            foreach (var c in priceString)
            {
                if (char.IsDigit(c))
                {
                    seenDigit = true;
                    number.Append(c);
                }
                else if (c == '-' && !seenDigit)
                {
                    number.Append(c);
                }
                else if (seenDigit && format.NumberDecimalSeparator.IndexOf(c) >= 0)
                {
                    number.Append(c);
                }
            }
            return number.ToString();
        }

        /// <summary>
        /// Parses a number in the current culture; blank or unreadable text gives 0.
        /// </summary>
        public static double GetValueDouble(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }
            return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double result) ? result : 0;
        }
    }
}
