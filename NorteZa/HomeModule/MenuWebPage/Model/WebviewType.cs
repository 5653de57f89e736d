/*
 * Web view targets numbered in declared order, so inserting a member mid-list renumbers every
 * member after it.
 */
namespace NorteZa.HomeModule.MenuWebPage.Model
{
    public enum WebviewType
    {
        DeliveryGridWebViewUrl,
        StoreLocatorWebViewUrl,
        TermsAndConditionsWebViewUrl,
        FrequencyAskQuestionsWebViewUrl,
        AboutUsWebViewUrl,
        DealsCatalogueDownloadUrl,
        PrivacyPolicyWebViewUrl,
        AvailabilityCheckerAvailability,
        UserGuideUrl
    }
}
