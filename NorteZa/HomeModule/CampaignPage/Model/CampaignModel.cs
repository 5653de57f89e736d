/*
 * Defines the JSON shapes sent and received for a custom campaign page: a request carrying caller
 * identity plus a ParametersObject of search and paging filters, and a response whose result is a
 * CampaignModel with product, brand, banner and group lists and a campaign summary.
 * Newtonsoft.Json maps each property to its wire key through JsonProperty, so renaming a C#
 * property is harmless but changing a PropertyName breaks the contract. CustomPageNavigation
 * carries only a type string for navigating to the page. No type here validates or converts
 * values; each is a property bag filled or read by serialization.
 */
using System.Collections.Generic;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.HomeModule.CampaignPage.Model
{
    /// <summary>
    /// used to pass navigation to campaign page
    /// </summary>
    public class CustomPageNavigation
    {
        /// <summary>
        /// The only value passed when navigating; nothing here limits which strings it may hold.
        /// </summary>
        public string type { get; set; }
    }

    /// <summary>
    /// class to send the custom page request
    /// </summary>
    public class CustomPageRequestModel
    {
        /// <summary>
        /// No NullValueHandling is set on the request fields, so Newtonsoft writes each unset one
        /// as an explicit JSON null, for example "type": null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "type")]
        public string type { get; set; }
        /// <summary>
        /// Nested filters object, written under "parameters", or as null if never assigned.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "parameters")]
        public ParametersObject parameters { get; set; }
        /// <summary>
        /// appInfo, deviceId, deviceType and clientId are plain strings identifying the caller;
        /// each is sent even when null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "appInfo")]
        public string appInfo { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "deviceId")]
        public string deviceId { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "deviceType")]
        public string deviceType { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "clientId")]
        public string clientId { get; set; }
    }
    /// <summary>
    /// parameter object of the request
    /// </summary>
    public class ParametersObject
    {
        /// <summary>
        /// deliveryAddressId, storeId and categoryId are strings, so numeric ids must be set as
        /// text; unset ones go out as null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "deliveryAddressId")]
        public string deliveryAddressId { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "storeId")]
        public string storeId { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "categoryId")]
        public string categoryId { get; set; }
        /// <summary>
        /// Sent exactly as set, with no trimming here; null and an empty string are written
        /// differently.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "freeText")]
        public string freeText { get; set; }
        /// <summary>
        /// pageNo and pageSize are ints that default to 0, so a request built without setting them
        /// sends 0 for both.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "pageNo")]
        public int pageNo { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "pageSize")]
        public int pageSize { get; set; }
        /// <summary>
        /// itemIds and itemCodes start as null rather than empty lists, so calling Add before
        /// assigning a list throws NullReferenceException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "itemIds")]
        public List<string> itemIds { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "itemCodes")]
        public List<string> itemCodes { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionTypeId")]
        public string promotionTypeId { get; set; }
        /// <summary>
        /// Always written, as false unless set to true.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isPromotionsOnly")]
        public bool isPromotionsOnly { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "itemFilterTypes")]
        public List<SearchRequestFilterTypesModel> itemFilterTypes { get; set; }
        /// <summary>
        /// Like isPromotionsOnly, a bool that is always written and is false unless set.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isAgeVerified")]
        public bool isAgeVerified { get; set; }
    }


    /// <summary>
    /// class to recieve response
    /// </summary>
    public class CustomPageResponseModel
    {
        /// <summary>
        /// Left false when the response lacks the key, so a body without it reads the same as an
        /// explicit failure.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }
        /// <summary>
        /// Stays null when the response omits it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "error")]
        public ErrorResponse error { get; set; }
        /// <summary>
        /// Kept as a raw string; any expiry comparison must parse it first.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "validTill")]
        public string validTill { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore a JSON null is skipped when reading and a null list is
        /// omitted when writing, so the property stays null in both cases instead of becoming an
        /// empty list.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "additionalInfo",NullValueHandling = NullValueHandling.Ignore)]
        public List<AdditionalInfo> additionalInfo { get; set; }
        /// <summary>
        /// Null when the response has no result, so every nested list must be reached through a
        /// null check.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "result")]
        public CampaignModel result { get; set; }
    }

    /// <summary>
    /// class that represents the campaign model 
    /// </summary>
    public class CampaignModel
    {
        /// <summary>
        /// Each list in this class is null when its key is missing and empty when the server sends
        /// [].
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "bestSellersList")]
        public List<ProductModel> bestSellersList { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "featuredProductsList")]
        public List<ProductModel> featuredProductsList { get; set; }
        /// <summary>
        /// Each BrandList entry describes one brand despite the type name; BrandsPageNavigation
        /// carries a single one.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "brandList")]
        public List<BrandList> brandList { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "campaign")]
        public Campaign campaign { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "campaignBannerList")]
        public List<CampaignBannerList> campaignBannerList { get; set; }
        /// <summary>
        /// Each entry is one group; BrandsPageNavigation carries a single CampaignGroupList when
        /// navigating.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "campaignGroupList")]
        public List<CampaignGroupList> campaignGroupList { get; set; }
    }

    /// <summary>
    /// class that represents products
    /// </summary>
    public class ProductModel:ObservableObject
    {
        /// <summary>
        /// id and the other identifiers in this class are strings and compare as text.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "id")]
        public string id { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "name")]
        public string name { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "description")]
        public string description { get; set; }

        /// <summary>
        /// pricePerUnit is a double, while promotionPrice, savePrice and promotionPercentage are
        /// strings, so arithmetic across them needs those three parsed first; a double also holds
        /// decimal amounts inexactly, for example 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "pricePerUnit")]
        public double pricePerUnit { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "unitMeasure")]
        public string unitMeasure { get; set; }

        /// <summary>
        /// The C# name thumbnail is bound to the JSON key "image", so searching raw JSON for
        /// "thumbnail" finds nothing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "image")]
        public string thumbnail { get; set; } 

        /// <summary>
        /// maxPerOrder, minPerOrder, availableStock, slab and baseQty are doubles that default to 0
        /// when absent, so a missing maxPerOrder reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "maxPerOrder")]
        public double maxPerOrder { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "minPerOrder")]
        public double minPerOrder { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "availableStock")]
        public double availableStock { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "slab")]
        public double slab { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "baseQty")]
        public double baseQty { get; set; }

        /// <summary>
        /// A separate string from the server, not derived from baseQty here, so the two can
        /// disagree.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "baseQtyForDisplay")]
        public string baseQtyForDisplay { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "itemDisplayOrder")]
        public int itemDisplayOrder { get; set; }
        /// <summary>
        /// Defaults to 0 when the key is absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "totalItemCount")]
        public int totalItemCount { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "currency")]
        public string currency { get; set; }
        /// <summary>
        /// Same Ignore handling as additionalInfo: a JSON null leaves the list null, and a null
        /// list is not written back.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotions",NullValueHandling = NullValueHandling.Ignore)]
        public List<FeaturedItemspromotions> promotions { get; set; }
        /// <summary>
        /// The key spelling "promotionLable" is part of the wire contract and must stay as written.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionLable")]
        public string promotionLable { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "discountType")]
        public string discountType { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionPrice")]
        public string promotionPrice { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "savePrice")]
        public string savePrice { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionPercentage")]
        public string promotionPercentage { get; set; }
        /// <summary>
        /// False when absent, so an item lacking the key reads as having no applicable promotion.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isPromotionApplicable")]
        public bool isPromotionApplicable { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionId")]
        public string promotionId { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionCode")]
        public string promotionCode { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionName")]
        public string promotionName { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionMessage")]
        public string promotionMessage { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "promotionTypeId")]
        public string promotionTypeId { get; set; }
        /// <summary>
        /// isLiquorAvailable defaults to false and liquorType to null when the keys are missing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isLiquorAvailable")]
        public bool isLiquorAvailable { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "liquorType")]
        public string liquorType { get; set; }
        /// <summary>
        /// A double like the quantity fields above, 0 when absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "itmUnit")]
        public double itmUnit { get; set; }

        /// <summary>
        /// Department and sub-department names and ids are all strings, filled independently with
        /// no check that they match.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "departmentName")]
        public string departmentName { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "subDepartmentName")]
        public string subDepartmentName { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "departmentId")]
        public string departmentId { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "subDepartmentId")]
        public string subDepartmentId { get; set; }

        /// <summary>
        /// Passes false to the base constructor; the properties above are auto-properties and raise
        /// no change notification themselves.
        /// </summary>
        public ProductModel() : base(false)
        {
        }
    }

    /// <summary>
    /// group item on top of campaign page(bag,chisls,bandbag,partycorner)
    /// </summary>
    public class CampaignGroupList
    {
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "campaignGroupID")]
        public string campaignGroupID { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "campaignID")]
        public string campaignID { get; set; }
        /// <summary>
        /// displayOrder is a string, so sorting it as text puts "10" before "2"; numeric order
        /// needs it parsed first.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "displayOrder")]
        public string displayOrder { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "groupName")]
        public string groupName { get; set; }
        /// <summary>
        /// Single image URL for the group, null if the server omits it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "imageURL")]
        public string imageURL { get; set; }
    }

    /// <summary>
    /// campaign carousel and image banners to bottom of the page
    /// </summary>
    public class CampaignBannerList
    {
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "bannerID")]
        public string bannerID { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "campaignID")]
        public string campaignID { get; set; }
        /// <summary>
        /// A string, so any banner-type check compares text, not numbers.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "bannerTypeID")]
        public string bannerTypeID { get; set; }
        /// <summary>
        /// Three image URLs per banner; nothing in this class picks one, so the consumer decides
        /// which to show.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "webImageURL")]
        public string webImageURL { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "mobileImageURL")]
        public string mobileImageURL { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "mobileAppImageURL")]
        public string mobileAppImageURL { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "webLink")]
        public string webLink { get; set; }
        /// <summary>
        /// Text like the group displayOrder, so "10" sorts before "2" unless parsed.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "displayOrder")]
        public string displayOrder { get; set; }
        /// <summary>
        /// False when absent, so a banner without the key reads as inactive.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isActive")]
        public bool isActive { get; set; }
        /// <summary>
        /// isExternalLink and isVideo both default to false when their keys are missing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isExternalLink")]
        public bool isExternalLink { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isVideo")]
        public bool isVideo { get; set; }
    }

    /// <summary>
    /// campaign summary and validity period
    /// </summary>
    public class Campaign
    {
        /// <summary>
        /// The identifier is spelled camapignID in both the property and its JSON key; the key must
        /// stay exactly so to bind.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "camapignID")]
        public string camapignID { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "name")]
        public string name { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "keyWord")]
        public string keyWord { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "summary")]
        public string summary { get; set; }
        /// <summary>
        /// validFrom and validTo are raw strings; comparing them to a date needs parsing first.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "validFrom")]
        public string validFrom { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "validTo")]
        public string validTo { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "locationCode")]
        public string locationCode { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isActive")]
        public bool isActive { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "createdOn")]
        public string createdOn { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "defaultOutlet")]
        public string defaultOutlet { get; set; }
        /// <summary>
        /// Each display flag from here down is false when its key is absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isShowItemPopUp")]
        public bool isShowItemPopUp { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isShowCategoryInItemListing")]
        public bool isShowCategoryInItemListing { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isShowBrandInShowcase")]
        public bool isShowBrandInShowcase { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isShowCategoryInShowcase")]
        public bool isShowCategoryInShowcase { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "isShowItemCardStyle")]
        public bool isShowItemCardStyle { get; set; }
    }

    /// <summary>
    /// brand banners
    /// </summary>
    public class BrandList
    {
        /// <summary>
        /// Brand identifiers are strings, null when the server omits them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "brandID")]
        public string brandID { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "brandCode")]
        public string brandCode { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "brandName")]
        public string brandName { get; set; }
        /// <summary>
        /// Separate web and mobile image URLs; nothing here chooses between them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "webImageURL")]
        public string webImageURL { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "mobileImageURL")]
        public string mobileImageURL { get; set; }
    }

}
