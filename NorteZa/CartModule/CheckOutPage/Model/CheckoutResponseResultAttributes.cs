/*
 * Maps a JSON object with a single "orderId" string field.
 */
using Newtonsoft.Json;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class CheckoutResponseResultAttributes
    {
        [JsonProperty(PropertyName = "orderId")]
        public string orderId { get; set; }
    }
}
