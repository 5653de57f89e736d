/*
 * Newtonsoft-mapped models for a request that sends a refresh token with client and device
 * identifiers, a reply holding an accessToken and refreshToken pair, and a search reply that lists
 * items by name and code. Each property's JSON key is fixed by its JsonProperty attribute, so
 * renaming a C# property leaves the wire format unchanged.
 */
using System;
using System.Collections.Generic;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.PartialViews.Views.ProgressIndicatorPage.Model
{
    public class RefreshTockenRequestModel
    {
        [JsonProperty(PropertyName = "action")]
        public string action { get; set; }

        /// <summary>
        /// Serialized as a nested object, which gives JSON such as
        /// {"attributes":{"refreshToken":"..."}} rather than a top-level refreshToken key.
        /// </summary>
        [JsonProperty(PropertyName = "attributes")]
        public Attributes attributes { get; set; }

        [JsonProperty(PropertyName = "clientId")]
        public string clientId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string deviceType { get; set; }
    }

    public class Attributes
    {
        [JsonProperty(PropertyName = "refreshToken")]
        public string refreshToken { get; set; }
    }

    public class RefreshTockenResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public ResultModel result { get; set; }

        /// <summary>
        /// Mapped to the capitalized key "Error"; Newtonsoft still matches "error" when reading,
        /// because it falls back to case-insensitive property matching.
        /// </summary>
        [JsonProperty(PropertyName = "Error")]
        public NorteZa.Services.NetworkServices.APIResponseModel.ErrorResponse error { get; set; }
    }

   public class ResultModel
    {
        [JsonProperty(PropertyName = "accessToken")]
        public string accessToken { get; set; }

        [JsonProperty(PropertyName = "refreshToken")]
        public string refreshToken { get; set; }
    }


    /*----------------------------------Search String Result with results array----------------------------------*/

    public class SearchStringResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public List<SearchResultModel> result { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// With Ignore, a JSON null leaves the list unset on reading, and a null list is left out
        /// when serializing.
        /// </summary>
        [JsonProperty(PropertyName = "additionalInfo", NullValueHandling = NullValueHandling.Ignore)]
        public List<HomeModule.HomePage.Model.AdditionalInfo> additionalInfo { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse error { get; set; }
    }

    public class SearchResultModel {
        [JsonProperty(PropertyName = "itemName")]
        public string itemName { get; set; }

        [JsonProperty(PropertyName = "itemCode")]
        public string itemCode { get; set; }
    }
}
