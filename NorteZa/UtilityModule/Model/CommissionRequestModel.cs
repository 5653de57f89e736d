using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// Body of the utility commission call: the payment mode and the amount to be paid.
    /// </summary>
    public class CommissionRequestModel
    {
        [JsonProperty("paymentModeId")]
        public int paymentModeId { get; set; }
        [JsonProperty("amount")]
        public double amount { get; set; }
    }
    /// <summary>
    /// The fees the server charges on one payment; error is a list, as in the checkout response.
    /// </summary>
    public class CommissionResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty("result")]
        public CommissionResultModel result { get; set; }
        [JsonProperty("error")]
        public List<UtilityPaymentCheckoutError> error { get; set; }
    }
    public class CommissionResultModel
    {
        [JsonProperty("cardCommission")]
        public double cardCommission { get; set; }
        [JsonProperty("serviceCommission")]
        public double serviceCommission { get; set; }
    }
}
