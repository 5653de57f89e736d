using System;
using System.Globalization;
using NorteZa.Services.Common;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Turns a star rating (a number) into its word, as ICommonMethodsService.GetRatingString
    /// gives it; one way only.
    /// </summary>
    public class RatingValueToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            var rating = (int)Math.Round(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return Locator.Instance.Resolve<ICommonMethodsService>().GetRatingString(rating);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
