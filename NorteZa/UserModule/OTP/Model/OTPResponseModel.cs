/*
 * Defines the Newtonsoft.Json shapes for an OTP response. It is an envelope with a success flag, a
 * result and an error, and the result carries tokens, user-state flags, customer details and the
 * user's default order type and currency. Each JsonProperty attribute ties a property to its JSON
 * key, so a renamed property keeps reading the same key.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.UserModule.OTP.Model
{
    public class OTPResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }
        [JsonProperty(PropertyName = "result")]
        public OTPResults result { get; set; }
        /// <summary>
        /// The key is capitalised, unlike its siblings; Newtonsoft still matches a differently
        /// cased key when no exact match exists.
        /// </summary>
        [JsonProperty(PropertyName = "Error")]
        public ErrorResponse Error { get; set; }
    }
    public class OTPResults
    {
        [JsonProperty(PropertyName = "correlationId")]
        public string correlationId { get; set; }
        [JsonProperty(PropertyName = "accessToken")]
        public string accessToken { get; set; }
        [JsonProperty(PropertyName = "refreshToken")]
        public string refreshToken { get; set; }
        [JsonProperty(PropertyName = "isExistingUser")]
        public bool isExistingUser { get; set; }
        /// <summary>
        /// The JSON key isDefaultOrderTypeAdded fills a property named for delivery addresses.
        /// Ignoring nulls means a JSON null leaves it false instead of failing, since a plain bool
        /// cannot hold null; the other bool properties lack this setting and would fail on a null
        /// value.
        /// </summary>
        [JsonProperty(PropertyName = "isDefaultOrderTypeAdded", NullValueHandling = NullValueHandling.Ignore)]
        public bool isDeliveryAddressAdded { get; set; }
        [JsonProperty(PropertyName = "isPrepopulateData")]
        public bool isPrepopulateData { get; set; }
        [JsonProperty(PropertyName = "integrationCustomerInfo")]
        public CustomerInfo integrationCustomerInfo{ get; set; }
        /// <summary>
        /// Missing keys leave these nested objects null, so callers must check them before reaching
        /// into orderType or currency.
        /// </summary>
        [JsonProperty(PropertyName = "userDefaults")]
        public UserDefaults userDefaults { get; set; }
    }
    public class CustomerInfo
    {
        [JsonProperty(PropertyName = "titleId")]
        public string titleId { get; set; }
        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }
        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }
        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }
    }
    public class UserDefaults
    {
        [JsonProperty(PropertyName = "orderType")]
        public OrderTypeObj orderType { get; set; }
        [JsonProperty(PropertyName = "currency")]
        public CurrencyDefault currency { get; set; }
    }
    public class OrderTypeObj
    {
        [JsonProperty(PropertyName = "orderTypeId")]
        public string orderTypeId { get; set; }
        [JsonProperty(PropertyName = "orderTypeName")]
        public string orderTypeName { get; set; }
        [JsonProperty(PropertyName = "parentId")]
        public string parentId { get; set; }
        [JsonProperty(PropertyName = "objectId")]
        public string objectId { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
    public class CurrencyDefault
    {
        [JsonProperty(PropertyName = "objectId")]
        public string objectId { get; set; }
        [JsonProperty(PropertyName = "code")]
        public string code { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
        [JsonProperty(PropertyName = "displayValue")]
        public string displayValue { get; set; }
    }
}
