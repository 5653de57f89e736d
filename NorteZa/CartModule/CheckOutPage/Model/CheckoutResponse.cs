/*
 * Shapes the JSON reply to a checkout request: a success flag, an error object, a result string,
 * per-item errors and promotions. ErrorItems describes one failing item by its id, an exception
 * type string and extra text lines.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.ShopingCart.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class CheckoutResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "result")]
        public string Result { get; set; }

        /// <summary>
        /// ItemError and Promotions have the same types as the first two parameters of
        /// CartAmountSummaryModel.CartValidationCallback, so they can be passed to it directly.
        /// </summary>
        [JsonProperty(PropertyName = "itemError")]
        public List<ErrorItems> ItemError { get; set; }

        [JsonProperty(PropertyName = "promotions")]
        public List<PromotionModel> Promotions { get; set; }
    }

    public class ErrorItems
    {
        [JsonProperty(PropertyName = "itemId")]
        public string ItemId { get; set; }

        [JsonProperty(PropertyName = "exceptionType")]
        public string ExceptionType { get; set; }

        [JsonProperty(PropertyName = "additionalInfo")]
        public List<string> AdditionalInfo { get; set; }
    }
}
