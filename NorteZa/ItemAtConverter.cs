using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// The list's item at the index given as ConverterParameter, or null when the list is shorter
    /// (ProductGroupItemTemplate hides the cell then).
    /// </summary>
    public class ItemAtConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IList list) || parameter == null)
            {
                return null;
            }
            var index = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return index >= 0 && index < list.Count ? list[index] : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
