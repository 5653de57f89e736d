/*
 * Defines the saved-cart template, the request sent to save one, and the nested save response with
 * its error list, and fixes their JSON names with Newtonsoft attributes. Of these types, only
 * SaveCartModel raises change notification, and only for IsChecked, so a selection checkbox bound
 * to it updates while its other fields do not notify.
 */
using NorteZa.CartModule.CheckOutPage.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorteZa.ShopingCart.Model
{
    public class SaveCartModel: ObservableObject
    {
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft reads and writes it under its own name,
        /// Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Starts unchecked, and every assignment raises PropertyChanged, even when the value does
        /// not change.
        /// </summary>
        private bool _IsChecked = false;
        public bool IsChecked { get { return _IsChecked; }
            set { _IsChecked = value; NotifyPropertyChanged("IsChecked"); } }

        [JsonProperty("templateID")]
        public string templateID { get; set; }
        [JsonProperty("templateName")]
        public string templateName { get; set; }
        [JsonProperty("createdOn")]
        public string createdOn { get; set; }
        [JsonProperty("customerID")]
        public string customerID { get; set; }
        [JsonProperty("isActive")]
        public bool isActive { get; set; }       
        [JsonProperty("itemList")]
        public List<ViewCartItem> itemList { get; set; }

       

    }

    public class SaveCartRequestModel {
        [JsonProperty("products")]
        public List<CartCheckoutProductAttributes> products { get; set; }

        /// <summary>
        /// The explicit PropertyName keeps the PascalCase key ActionType, while the products key
        /// beside it is lower case.
        /// </summary>
        [JsonProperty(PropertyName = "ActionType")]
        public string ActionType { get; set; }

        [JsonProperty(PropertyName = "SaveCartId")]
        public string SaveCartId { get; set; }

        [JsonProperty(PropertyName = "TemplateName")]
        public string TemplateName { get; set; }

    }

    public class SaveCartResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }
        /// <summary>
        /// The JSON key is Error with a capital E, unlike the camel-case keys around it, so the
        /// server must send exactly that spelling.
        /// </summary>
        [JsonProperty("Error")]
        public Services.NetworkServices.APIResponseModel.ErrorResponse Error { get; set; }
        [JsonProperty("result")]
        public SaveCartResult result { get; set; }
        /// <summary>
        /// These three are read as plain strings, so a JSON object or array sent under these keys
        /// would fail to deserialize.
        /// </summary>
        [JsonProperty("itemError")]
        public string itemError { get; set; }
        [JsonProperty("promotions")]
        public string promotions { get; set; }
        [JsonProperty("attributeErrors")]
        public string attributeErrors { get; set; }        
    }

    public class SaveCartResult {
        [JsonProperty("statusCode")]
        public string statusCode { get; set; }
        /// <summary>
        /// Each entry carries a status, an error type, a message and a resource code for one
        /// failure in the save result.
        /// </summary>
        [JsonProperty("errorList")]
        public List<ErrorResult> errorList { get; set; }
        [JsonProperty("result")]
        public string result { get; set; }
    }

    public class ErrorResult {
        [JsonProperty("statusMessage")]
        public string statusMessage { get; set; }
        [JsonProperty("errorType")]
        public string errorType { get; set; }
        [JsonProperty("errorMessage")]
        public string errorMessage { get; set; }
        [JsonProperty("resourceCode")]
        public string resourceCode { get; set; }
    }



}
