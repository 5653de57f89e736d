/*
 * Records an item code caught by an unavailable-date rule, with the rule kind.
 */
namespace NorteZa.ShopingCart.Model
{
    public class HolidayError
    {
        public string ItemCode { get; set; }
        public string ErrorType { get; set; }
    }
}
