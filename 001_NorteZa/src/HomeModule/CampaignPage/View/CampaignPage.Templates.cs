using Xamarin.Forms;

namespace NorteZa.HomeModule.CampaignPage.View
{
    /// <summary>
    /// The values the card templates (amy in CampaignPage.3, CampaignItemTemplate in
    /// CampaignPage.xaml.beltzero) search for "currentPage" and for resources: the page itself.
    /// </summary>
    public partial class CampaignPage
    {
        private sealed partial class amy
        {
            private readonly object[] parentValues;

            internal amy(params object[] parentValues)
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
