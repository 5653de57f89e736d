using System.Collections.Generic;
using Newtonsoft.Json;
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Reply of the home page call. When isSuccess is false, read error rather than result.
    /// </summary>
    public class HomaMaincategoryResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty("result")]
        public HomaMaincategoryResult result { get; set; }

        [JsonProperty("error")]
        public ErrorResponse error { get; set; }
    }

    /// <summary>
    /// What the home page shows: the top-level categories, the products on promotion, the best
    /// sellers and the campaign banners.
    /// </summary>
    public class HomaMaincategoryResult
    {
        [JsonProperty("mainCategories")]
        public List<ReferenceDataResult> mainCategories { get; set; }

        [JsonProperty("featuredItems")]
        public List<ProductModel> featuredItems { get; set; }

        [JsonProperty("bestSellers")]
        public List<ProductModel> bestSellers { get; set; }

        [JsonProperty("banners")]
        public List<CampaignBannerList> banners { get; set; }
    }
}
