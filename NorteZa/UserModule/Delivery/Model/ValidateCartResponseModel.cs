using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Answer of the validate cart call (order-service/validatecart). When isSuccess is false,
    /// itemError names the items that cannot be sold (OutOfStock, ItemNotAvailable,
    /// ItemHolidayUnavailability, ...); otherwise error carries the message. result holds what
    /// the server charges for the cart.
    /// </summary>
    public class ValidateCartResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("result")]
        public ValidateCartResult result { get; set; }
        [JsonProperty("error")]
        public ErrorResponse error { get; set; }
        [JsonProperty("itemError")]
        public List<CartItemError> itemError { get; set; }
    }

    /// <summary>
    /// The delivery charge the server adds to the cart for the chosen address (0 for pickup).
    /// </summary>
    public class ValidateCartResult
    {
        [JsonProperty("deliveryCharge")]
        public double deliveryCharge { get; set; }
    }

    /// <summary>
    /// One item the server refused, with the reason and any extra details.
    /// </summary>
    public class CartItemError
    {
        [JsonProperty("itemId")]
        public string itemId { get; set; }
        [JsonProperty("exceptionType")]
        public string exceptionType { get; set; }
        [JsonProperty("additionalInfo")]
        public List<string> additionalInfo { get; set; }
    }
}
