/*
 * Maps a state name string to a bool for binding, true only for the Utility state, and converts
 * one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    public class AdditionalHightVisibleConveter : IValueConverter
    {
        public AdditionalHightVisibleConveter()
        {
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string value becomes null here, matches no state name and falls
            // through to false.
            string stateType = value as string;
            if (stateType == StateType.Donation.ToString())
            {
                return false;
            }
            else if (stateType == StateType.Sale.ToString())
            {
                return false;
            }
            else if (stateType == StateType.Utility.ToString())
            {
                return true;
            }
            return false;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Two-way bindings cannot write back through this converter.
            throw new NotSupportedException();
        }

    }
}
