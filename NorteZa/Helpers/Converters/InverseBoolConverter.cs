using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Shows an element while a bound flag is false (true becomes false and back).
    /// </summary>
    public class InverseBoolConverter : IValueConverter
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
