using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Builds the "no items" message of the item search: the parameter is the translated message
    /// format and the bound value the category name put into it (e.g. "{0}" is the name). With no
    /// format the name alone is shown.
    /// </summary>
    public class ItemNotAvailableFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string format = parameter as string;
            if (string.IsNullOrEmpty(format))
            {
                return value?.ToString();
            }
            return format.Contains("{0}") ? string.Format(culture, format, value) : format;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
