using Xamarin.Forms;

namespace NorteZa.HomeModule.CampaignPage.View
{
    /// <summary>
    /// The values the card templates (FeaturedItemTemplate in CampaignPage.FeaturedItemTemplate.cs,
    /// CampaignItemTemplate in CampaignPage.xaml.g.cs) search for "currentPage" and for resources:
    /// the page itself.
    /// </summary>
    public partial class CampaignPage
    {
        private sealed partial class FeaturedItemTemplate
        {
            private readonly object[] parentValues;

            internal FeaturedItemTemplate(params object[] parentValues)
            {
                this.parentValues = parentValues;
            }
        }

        private sealed partial class CampaignItemTemplate
        {
            private readonly object[] parentValues;

            internal CampaignItemTemplate(params object[] parentValues)
            {
                this.parentValues = parentValues;
            }
        }
    }
}
