/*
 * Defines the JSON body sent to place an order. It holds the cart lines as
 * CartCheckoutProductAttributes, the amounts, address and store ids, device data, recipient
 * details, and currency and redemption settings; RedeemType nests inside as a two-flag object.
 * Only the JsonProperty names reach the wire, and their casing varies: "DateOfBirth",
 * "CurrencyCode" and "IPAddress" start upper-case while most start lower-case. Keep each name
 * exactly as written. CartCheckoutResponse is an empty internal class.
 */
using NorteZa.CartModule.ContactlessDelivery.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    /// <summary>
    /// One cart line. qty and discountQty are doubles, so fractional quantities pass through
    /// unchanged.
    /// </summary>
    public class CartCheckoutProductAttributes
    {
        [JsonProperty("id")]
        public string id { get; set; }
        [JsonProperty("unitPrice")]
        public double unitPrice { get; set; }
        [JsonProperty("qty")]
        public double qty { get; set; }
        [JsonProperty("promotionId")]
        public string promotionId { get; set; }
        [JsonProperty("discount")]
        public double discount { get; set; }
        [JsonProperty("discountQty")]
        public double discountQty { get; set; }
        [JsonProperty(PropertyName = "isLiquor")]
        public bool isLiquor { get; set; }
    }

    public class CartCheckoutRequestModel
    {
        [JsonProperty(PropertyName = "products")]
        public List<CartCheckoutProductAttributes> products { get; set; }

        [JsonProperty(PropertyName = "deliveryCharge")]
        public double deliveryCharge { get; set; }

        [JsonProperty(PropertyName = "totalDiscount")]
        public double totalDiscount { get; set; }

        [JsonProperty(PropertyName = "totalAmount")]
        public double totalAmount { get; set; }

        [JsonProperty(PropertyName = "deliveryAddressId")]
        public string deliveryAddressId { get; set; }

        [JsonProperty(PropertyName = "paymentMethodId")]
        public string paymentMethodId { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }

        /// <summary>
        /// Newtonsoft writes this in its default ISO 8601 form, keeping whatever Kind the value
        /// carries. An unset value goes out as DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "orderDate")]
        public DateTime orderDate { get; set; }

        [JsonProperty(PropertyName = "orderTypeId")]
        public string orderTypeId { get; set; }

        [JsonProperty(PropertyName = "refundOption")]
        public string refundOption { get; set; }

        [JsonProperty(PropertyName = "timeSlot")]
        public string timeSlot { get; set; }

        [JsonProperty(PropertyName = "storeId")]
        public string storeId { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string notes { get; set; }

        [JsonProperty(PropertyName = "recipientName")]
        public string recipientName { get; set; }

        [JsonProperty(PropertyName = "recipientMobileNo")]
        public string recipientMobileNo { get; set; }

        /// <summary>
        /// Reuses OptionModel from the contactless delivery module.
        /// </summary>
        [JsonProperty(PropertyName = "options")]
        public List<OptionModel> options { get; set; }

        [JsonProperty(PropertyName = "paymentCardId")]
        public string paymentCardId { get; set; }

        /// <summary>
        /// Sent as a plain string, so its format is whatever the caller builds; nothing here checks
        /// it.
        /// </summary>
        [JsonProperty(PropertyName = "DateOfBirth")]
        public string DateOfBirth { get; set; }

        [JsonProperty(PropertyName = "isSave")]
        public bool isSave { get; set; }

        [JsonProperty(PropertyName = "CurrencyCode")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Unset doubles such as CurrencyRate, nexusAmount and ChangeMoney are written as 0, not
        /// omitted, because no default or null handling is set here.
        /// </summary>
        [JsonProperty(PropertyName = "CurrencyRate")]
        public double CurrencyRate { get; set; }

        /// <summary>
        /// An unset RedeemType is written as a JSON null.
        /// </summary>
        [JsonProperty(PropertyName = "RedeemType")]
        public RedeemType RedeemType { get; set; }

        [JsonProperty(PropertyName = "IsNexusRedeemPayment")]
        public bool IsNexusRedeemPayment { get; set; }

        [JsonProperty(PropertyName = "nexusAmount")]
        public double nexusAmount { get; set; }

        [JsonProperty(PropertyName = "additionalItem")]
        public string additionalItem { get; set; }

        [JsonProperty(PropertyName = "NexusReferenceId")]
        public string NexusReferenceId { get; set; }

        [JsonProperty(PropertyName = "IPAddress")]
        public string IPAddress { get; set; }

        [JsonProperty(PropertyName = "CountryName")]
        public string CountryName { get; set; }

        [JsonProperty(PropertyName = "premiumCustomerOption")]
        public string premiumCustomerOption { get; set; }

        [JsonProperty(PropertyName = "ChangeMoney")]
        public double ChangeMoney { get; set; }


    }

    /// <summary>
    /// The two flags are independent; nothing here stops full and Partial from both being true or
    /// both being false.
    /// </summary>
    public class RedeemType
    {

        [JsonProperty(PropertyName = "full")]
        public bool full { get; set; }

        [JsonProperty(PropertyName = "Partial")]
        public bool Partial { get; set; }
    }

    /// <summary>
    /// It has no members, and being internal it is visible only within its assembly.
    /// </summary>
    internal class CartCheckoutResponse
    {

    }
}
