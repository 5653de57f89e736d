using System;
using System.Globalization;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Shows bound text title cased ("MY ORDERS" becomes "My Orders"); words listed in
    /// Constants.TitleCaseWordsToConclude stay fully upper case, as TranslateToTitleCase does.
    /// </summary>
    public class StringToTitleCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            if (Constants.TitleCaseWordsToConclude.Contains(text.ToUpper()))
            {
                return text.ToUpper();
            }
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
