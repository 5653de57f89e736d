/*
 * Describes the JSON reply for a custom page details call: a success flag, an error object, a
 * validity string, optional additional info, and a result holding a ProductModel list.
 */
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NorteZa.HomeModule.BrandsPage.Model
{
    public class GetCustomPageDetailsResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public String validTill { get; set; }

        /// <summary>
        /// Ignore leaves this member out when serializing a null, and does not assign it when the
        /// JSON value is null.
        /// </summary>
        [JsonProperty(PropertyName = "additionalInfo", NullValueHandling = NullValueHandling.Ignore)]
        public List<AdditionalInfo> additionalInfo { get; set; }

        [JsonProperty(PropertyName = "result")]
        public BrandDetailsModel result { get; set; }
        
    }

    /// <summary>
    /// Maps the nested result.itemDetailsList path.
    /// </summary>
    public class BrandDetailsModel
    {
        [JsonProperty(PropertyName = "itemDetailsList")]
        public List<ProductModel> itemDetailsList { get; set; }
    }
    
}
