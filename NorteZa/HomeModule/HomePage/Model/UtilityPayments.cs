using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Initial utility payment data: the payment categories, their payment modes and the details
    /// of each mode.
    /// </summary>
    public class UtilityPayments
    {
        [JsonProperty("paymentCategories")]
        public List<ReferenceDataResult> paymentCategories { get; set; }

        [JsonProperty("paymentModes")]
        public List<PaymentModesResultModel> paymentModes { get; set; }

        [JsonProperty("paymentModeDetails")]
        public List<PaymentModeDetailsResultModel> paymentModeDetails { get; set; }
    }
}
