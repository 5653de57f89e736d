using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Makes the caption of a transaction's account number from its payment mode name, e.g.
    /// "Electricity" gives "Electricity Account Number"; no name gives "Account Number".
    /// </summary>
    public class SetTransactionModeName : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            return string.IsNullOrWhiteSpace(name) ? "Account Number" : name.Trim() + " Account Number";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
