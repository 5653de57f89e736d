/*
 * Newtonsoft.Json shapes for the view-cart API response, with JsonProperty attributes fixing the
 * JSON member names. The top level carries the success flag, an error object and a ViewCartResult.
 * That result holds a status code, per-item errors and the saved cart lines. itemError, promotions
 * and attributeErrors arrive as raw strings rather than objects.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorteZa.ShopingCart.Model
{
    public class ViewCartResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("Error")]
        public ErrorResponse Error { get; set; }
        [JsonProperty("result")]
        public ViewCartResult result { get; set; }
        [JsonProperty("itemError")]
        public string itemError { get; set; }
        [JsonProperty("promotions")]
        public string promotions { get; set; }
        [JsonProperty("attributeErrors")]
        public string attributeErrors { get; set; }
    }
    public class ViewCartResult
    {
        [JsonProperty("statusCode")]
        public string statusCode { get; set; }
        [JsonProperty("errorList")]
        public List<ViewCartErrorResult> errorList { get; set; }
        [JsonProperty("result")]
        public List<SaveCartModel> result { get; set; }
    }

    public class ViewCartItem
    {
        [JsonProperty("itemCode")]
        public string itemCode { get; set; }
        [JsonProperty("itemName")]
        public string itemName { get; set; }
        /// <summary>
        /// The JSON member "id" lands in itemId, "imageName" in ImageUrl and "isLiquor" in
        /// isLiquorAvailable, so these C# names differ from the payload.
        /// </summary>
        [JsonProperty("id")]
        public string itemId { get; set; }
        [JsonProperty("quantity")]
        public double quantity { get; set; }
        [JsonProperty("imageName")]
        public string ImageUrl { get; set; }
        [JsonProperty("isLiquor")]
        public bool isLiquorAvailable { get; set; }
    }

    /// <summary>
    /// One entry of errorList. Any member absent from the JSON stays null after deserialization.
    /// </summary>
    public class ViewCartErrorResult

    {

        [JsonProperty("statusMessage")]
        public string statusMessage { get; set; }

        [JsonProperty("errorType")]
        public string errorType { get; set; }

        [JsonProperty("errorMessage")]
        public string errorMessage { get; set; }

        [JsonProperty("resourceCode")]
        public string resourceCode { get; set; }

    }
}
