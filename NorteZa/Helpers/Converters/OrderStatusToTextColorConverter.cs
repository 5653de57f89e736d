using System;
using System.Globalization;
using NorteZa.Order.Model;
using Xamarin.Forms;

namespace NorteZa.Helpers.Converters
{
    /// <summary>
    /// Colours an order's status on the order list: pending states in orange, delivered in the
    /// dark text colour, placed and ready in the shop's green.
    /// </summary>
    public class OrderStatusToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is OrderStatus status ? status : OrderStatus.Placed)
            {
                case OrderStatus.Pending:
                case OrderStatus.PendingFeedback:
                    return Color.FromHex("#F5A623");
                case OrderStatus.Delivered:
                    return Color.FromHex("#2E3A59");
                default:
                    return Color.FromHex("#60BA46");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
