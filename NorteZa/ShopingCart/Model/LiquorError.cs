/*
 * Records an item code caught by an age or liquor-hour rule, with the rule kind.
 */
namespace NorteZa.ShopingCart.Model
{
    public class LiquorError
    {
        public string ItemCode { get; set; }
        public string ErrorType { get; set; }
    }
}
