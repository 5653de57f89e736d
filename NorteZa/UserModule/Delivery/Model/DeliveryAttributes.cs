using Newtonsoft.Json;
using NorteZa.LMDModule.Model;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// A delivery address, for the shopper (isMe) or for a recipient. It is sent as the attributes
    /// of the delivery address calls and comes back in the saved address list, where label is the
    /// name shown for it.
    /// </summary>
    public class DeliveryAttributes
    {
        [JsonProperty("deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty("countryId")]
        public string countryId { get; set; }

        [JsonProperty("provinceId")]
        public string provinceId { get; set; }

        [JsonProperty("cityId")]
        public string cityId { get; set; }

        [JsonProperty("suburbId")]
        public string suburbId { get; set; }

        /// <summary>
        /// address1 holds the house number and address2 the street; the rest are sent empty.
        /// </summary>
        [JsonProperty("address1")]
        public string address1 { get; set; }

        [JsonProperty("address2")]
        public string address2 { get; set; }

        [JsonProperty("address3")]
        public string address3 { get; set; }

        [JsonProperty("address4")]
        public string address4 { get; set; }

        [JsonProperty("address5")]
        public string address5 { get; set; }

        [JsonProperty("label")]
        public string label { get; set; }

        [JsonProperty("recepientName")]
        public string recepientName { get; set; }

        [JsonProperty("contactNo")]
        public string contactNo { get; set; }

        [JsonProperty("contactNoWithoutCode")]
        public string contactNoWithoutCode { get; set; }

        [JsonProperty("contactNoCountryId")]
        public string contactNoCountryId { get; set; }

        [JsonProperty("deliveryInstructions")]
        public string deliveryInstructions { get; set; }

        [JsonProperty("isMe")]
        public bool isMe { get; set; }

        /// <summary>
        /// Null when the server does not say whether the address is the default.
        /// </summary>
        [JsonProperty("isDefault")]
        public bool? isDefault { get; set; }

        /// <summary>
        /// False when the address's city or suburb is no longer served; true unless the JSON says
        /// otherwise.
        /// </summary>
        [JsonProperty("isLocationActive")]
        public bool isLocationActive { get; set; } = true;

        [JsonProperty("location")]
        public LocationCode location { get; set; }
    }
}
