/*
 * Shapes the JSON reply to order-details validation: a success flag, an error object and a list of
 * attribute errors, each naming the failing attribute, an error type and a message.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class ValidateOrderDetailsResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        /// <summary>
        /// With no null handling set, a JSON null leaves this list null, so check before iterating.
        /// </summary>
        [JsonProperty(PropertyName = "attributeErrors")]
        public List<ValidateOrderDetailsAttributeErrorsResponse> attributeErrors { get; set; }
    }

    public class ValidateOrderDetailsAttributeErrorsResponse
    {
        [JsonProperty(PropertyName = "attribute")]
        public string attribute { get; set; }

        [JsonProperty(PropertyName = "errorType")]
        public string errorType { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public string errorMessage { get; set; }
    }
}
