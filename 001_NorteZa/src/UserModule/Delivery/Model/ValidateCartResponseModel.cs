using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Answer of the validate cart call (order-service/validatecart). When isSuccess is false,
    /// itemError names the items that cannot be sold (OutOfStock, ItemNotAvailable,
    /// ItemHolidayUnavailability, ...); otherwise error carries the message.
    /// </summary>
    public class ValidateCartResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("error")]
        public ErrorResponse error { get; set; }
        [JsonProperty("itemError")]
        public List<CartItemError> itemError { get; set; }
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
