/*
 * Holds one settable url string, with no validation or default.
 */
namespace NorteZa.HomeModule.DonationCardPage.Model
{
    public class TandCNavData
    {
        public string url { get; set; }
    }
}
