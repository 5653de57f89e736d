using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Turns a bound bool into its opposite, both ways.
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
