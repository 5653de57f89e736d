/*
 * Template reply types shared by two responses. UtilityTemplatesResponseModel nests its records as
 * a list of lists, while UtilityGetAllTemplatesResponseModel uses the same record and error types
 * in a flat list. UtilityTemplatesErrorResponseModel holds one error with a description, a
 * message, a numeric type and a code. UtilityTemplatesResultResponseMode holds one saved
 * template's ids, reference, nickname, amount, mode name, image URL, active flag and the two
 * commission amounts.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorteZa.UtilityModule.Model
{
    public class UtilityTemplatesResponseModel
    {

        [JsonProperty("isSuccess")]
        public bool isSuccess{get;set;}
        [JsonProperty("statusMessage")]
        public string statusMessage{get;set;}
        [JsonProperty("error")]
        public List<UtilityTemplatesErrorResponseModel> error{get;set;}
        /// <summary>
        /// Nested lists: every inner list holds template records. The whole property is null if the
        /// key is absent, and an inner list can be empty.
        /// </summary>
        [JsonProperty("result")]
        public List<List<UtilityTemplatesResultResponseMode>> result{get;set;}
       
    }
    public class UtilityTemplatesErrorResponseModel
    {
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("message")]
        public string message { get; set; }
        [JsonProperty("errorType")]
        public int errorType { get; set; }
        [JsonProperty("code")]
        public string code { get; set; }
    }
    /// <summary>
    /// Maps one template record; int, double and bool fields take 0 or false when their key is
    /// missing.
    /// </summary>
    public class UtilityTemplatesResultResponseMode 
    {
        [JsonProperty("templateId")]
        public int templateId { get; set; }
        /// <summary>
        /// Its key, customerID, ends in capital ID, as do the three category and mode keys below;
        /// the key text must match this casing.
        /// </summary>
        [JsonProperty("customerID")]
        public int customerID { get; set; }
        [JsonProperty("referenceNumber")]
        public string referenceNumber { get; set; }
        [JsonProperty("utilityPaymentCategoryID")]
        public int utilityPaymentCategoryID { get; set; }
        [JsonProperty("utilityPaymentModeID")]
        public int utilityPaymentModeID { get; set; }
        [JsonProperty("utilityPaymentModeDetailID")]
        public int utilityPaymentModeDetailID { get; set; }
        [JsonProperty("nickName")]
        public string nickName { get; set; }
        /// <summary>
        /// A double: the amount is taken as a floating-point number.
        /// </summary>
        [JsonProperty("amount")]
        public double amount { get; set; }
        [JsonProperty("utilityPaymentModeName")]
        public string utilityPaymentModeName { get; set; }
        [JsonProperty("imageURL")]
        public string imageURL { get; set; }
        [JsonProperty("isActive")]
        public bool isActive { get; set; }
        /// <summary>
        /// Key cardCommission, spelled differently from cardCommision in the checkout payment item.
        /// </summary>
        [JsonProperty("cardCommission")]
        public double cardCommission { get; set; }
        [JsonProperty("serviceCommission")]
        public double serviceCommission { get; set; }
    }
}
