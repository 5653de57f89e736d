/*
 * Receives the reply to the Nexus data lookup: a success flag, an error typed as the shared
 * APIResponseModel.ErrorResponse, an expiry, and a single Result object rather than a list. Result
 * holds the customer's identity and contact fields together with point totals, and every point
 * total is a double.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using NorteZa.Services.NetworkServices;

namespace NorteZa.NexusModule.NexusRedemption.Model
{
    public class GetNexusDataResponceModel
    {

        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public APIResponseModel.ErrorResponse error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public DateTime validTill { get; set; }

        [JsonProperty(PropertyName = "additionalInfo")]
        public object additionalInfo { get; set; }

        /// <summary>
        /// A single object, so a reply that sends no result leaves this null; check isSuccess and
        /// null before reading customer data.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public Result result { get; set; }


        public class Result
        {
	        [JsonProperty(PropertyName = "customerId")]
	        public string customerId { get; set; }

	        [JsonProperty(PropertyName = "customerName")]
	        public string customerName { get; set; }

	        [JsonProperty(PropertyName = "nexusCardNo")]
	        public string nexusCardNo { get; set; }

	        [JsonProperty(PropertyName = "registeredMobileNo")]
	        public string registeredMobileNo { get; set; }

            [JsonProperty(PropertyName = "firstName")]
            public string firstName { get; set; }

            [JsonProperty(PropertyName = "lastName")]
            public string lastName { get; set; }

            /// <summary>
            /// The address lines and city are object rather than string: a JSON string arrives as a
            /// string, but an object or array arrives as a Newtonsoft.Json token, so display code
            /// must check the type; email, by contrast, is a plain string.
            /// </summary>
            [JsonProperty(PropertyName = "addressLine1")]
            public object addressLine1 { get; set; }

            [JsonProperty(PropertyName = "addressLine2")]
            public object addressLine2 { get; set; }

            [JsonProperty(PropertyName = "addressLine3")]
            public object addressLine3 { get; set; }

            [JsonProperty(PropertyName = "city")]
            public object city { get; set; }

            [JsonProperty(PropertyName = "email")]
            public string email { get; set; }

            /// <summary>
            /// Point fields are double so fractional values survive; a JSON null in any of them
            /// makes deserialization throw, because double is not nullable.
            /// </summary>
            [JsonProperty(PropertyName = "custPointsAwarded")]
	        public double custPointsAwarded { get; set; }

	        [JsonProperty(PropertyName = "custPointsRedeemed")]
	        public double custPointsRedeemed { get; set; }

	        [JsonProperty(PropertyName = "custBalPoints")]
	        public double custBalPoints { get; set; }

	        [JsonProperty(PropertyName = "custChangeMoney")]
	        public double custChangeMoney { get; set; }

	        [JsonProperty(PropertyName = "expirePoints")]
	        public double expirePoints { get; set; }

            [JsonProperty(PropertyName = "custNIC")]
            public string custNIC { get; set; }

            [JsonProperty(PropertyName = "nexusPoints")]
            public double nexusPoints { get; set; }

            [JsonProperty(PropertyName = "storeCode")]
            public string storeCode { get; set; }


        }

    }
}
