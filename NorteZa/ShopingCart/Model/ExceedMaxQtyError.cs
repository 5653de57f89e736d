/*
 * Holds one item's over-limit quantity error, with its type tag and the message shown.
 */
namespace NorteZa.ShopingCart.Model
{
    public class ExceedMaxQtyError
    {
        public string ItemCode { get; set; }
        public string ErrorType { get; set; }
        public string ErrorMsg { get; set; }
    }
}
