using NorteZa.CartModule.CheckOutPage.Model;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Body of the validate cart call, sent before items are put back in the cart. Only one of
    /// storeId (pickup) or deliveryAddressId (delivery) is filled; the other goes out empty.
    /// </summary>
    public class ValidateCartRequestModel
    {
        [JsonProperty(PropertyName = "products")]
        public List<CartCheckoutProductAttributes> products { get; set; }

        [JsonProperty(PropertyName = "orderTypeId")]
        public string orderTypeId { get; set; }

        [JsonProperty(PropertyName = "timeSlot")]
        public string timeSlot { get; set; }

        /// <summary>
        /// Serialized by Newtonsoft.Json in ISO 8601 form.
        /// </summary>
        [JsonProperty(PropertyName = "orderDate")]
        public DateTime orderDate { get; set; }

        [JsonProperty(PropertyName = "storeId")]
        public string storeId { get; set; }

        [JsonProperty(PropertyName = "deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        /// <summary>
        /// Capital D on the wire, as in the checkout request; empty when the age checks do not
        /// pass.
        /// </summary>
        [JsonProperty(PropertyName = "DateOfBirth")]
        public string DateOfBirth { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }
}
