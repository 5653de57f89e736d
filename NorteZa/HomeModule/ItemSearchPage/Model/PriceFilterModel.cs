/*
 * Holds an integer price range as separate maximum and minimum bounds.
 */
namespace NorteZa.HomeModule.ItemSearchPage.Model
{
    public class PriceFilterModel
    {
        public int MaxValue { get; set; }
        public int MinValue { get; set; }
    }
}
