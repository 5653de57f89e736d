/*
 * Defines the JSON body of an order-details validation request: order type, address, store, refund
 * option, date and slot, recipient name, number and its country id, a validity string, and device
 * data. Most fields use the same JSON names as in CartCheckoutRequestModel, so values gathered
 * once can fill both.
 */
using Newtonsoft.Json;
using System;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class ValidateOrderDetailsRequest
    {
        [JsonProperty(PropertyName = "orderTypeId")]
        public string orderTypeId { get; set; }

        [JsonProperty(PropertyName = "deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty(PropertyName = "storeId")]
        public string storeId { get; set; }

        [JsonProperty(PropertyName = "refundOption")]
        public string refundOption { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an unset value is sent as DateTime.MinValue rather than
        /// omitted.
        /// </summary>
        [JsonProperty(PropertyName = "orderDate")]
        public DateTime orderDate { get; set; }

        [JsonProperty(PropertyName = "timeSlot")]
        public string timeSlot { get; set; }

        [JsonProperty(PropertyName = "recipientName")]
        public string recipientName { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// Only this request carries the recipient's country id; CartCheckoutRequestModel sends the
        /// number alone.
        /// </summary>
        [JsonProperty(PropertyName = "recipientMobileNoCountryId")]
        public string recipientMobileNoCountryId { get; set; }

        [JsonProperty(PropertyName = "recipientMobileNo")]
        public string recipientMobileNo { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }


    }
}
