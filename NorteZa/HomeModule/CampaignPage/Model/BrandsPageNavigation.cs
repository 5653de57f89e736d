/*
 * Navigation payload for the brands page: a type string, an image URL, one brand and one campaign
 * group.
 */
namespace NorteZa.HomeModule.CampaignPage.Model
{
    public class BrandsPageNavigation
    {
        public string type { get; set; }
        public string imageUrl { get; set; }
        public BrandList BrandListProperty { get; set; }
        public CampaignGroupList CampaignGroupListProperty { get; set; }
    }
}
