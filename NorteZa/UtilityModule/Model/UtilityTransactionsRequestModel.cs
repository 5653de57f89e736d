/*
 * Transaction query: an action string, one attributes object (not a list, unlike the template
 * request) and the client, device and device-type strings. The attributes hold a reference number
 * and a from/to date range.
 */
using System;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityTransactionsRequestModel
    {
        [JsonProperty("action")]
        public string action { get; set; }
        [JsonProperty("attributes")]
        public UtilityTransactionsRequestAttributes attributes { get; set; }
        [JsonProperty("clientId")]
        public string clientId { get; set; }
        [JsonProperty("deviceId")]
        public string deviceId { get; set; }
        [JsonProperty("deviceType")]
        public string deviceType { get; set; }
    }
    public class UtilityTransactionsRequestAttributes
    {
        [JsonProperty("referenceNo")]
        public string referenceNo { get; set; }
        /// <summary>
        /// DateTime values are written in the serializer's default ISO 8601 form; an unset date is
        /// written as DateTime.MinValue.
        /// </summary>
        [JsonProperty("fromDate")]
        public DateTime fromDate { get; set; }
        /// <summary>
        /// Nothing here checks that toDate comes on or after fromDate.
        /// </summary>
        [JsonProperty("toDate")]
        public DateTime toDate { get; set; }
    }
}
