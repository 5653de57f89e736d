/*
 * Request body for category reference data, with each property mapped to a JSON key by Newtonsoft
 * attributes. It carries the query type and parent, delivery address, store and object
 * identifiers, a date, client and device details, and an age-verification flag.
 */
using System;
using Newtonsoft.Json;

namespace NorteZa.CategoryModule.Model
{
    public class CategoryRequestModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
        [JsonProperty("deliveryAddressId")]
        public string DeliveryAddressId { get; set; }
        [JsonProperty("storeId")]
        public string StoreId { get; set; }
        [JsonProperty("objectId")]
        public string ObjectId { get; set; }
        [JsonProperty("date")]
        public DateTime Date { get; set; }
        [JsonProperty("clientId")]
        public string ClientId { get; set; }
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
        [JsonProperty("deviceType")]
        public string DeviceType { get; set; }
        /// <summary>
        /// Unlike the other keys, this one is sent starting with a capital letter, exactly as the
        /// attribute names it.
        /// </summary>
        [JsonProperty(PropertyName = "IsAgeVerified")]
        public bool IsAgeVerified { get; set; }
    }
}
