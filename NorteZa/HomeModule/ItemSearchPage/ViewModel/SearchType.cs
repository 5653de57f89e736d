/*
 * Search kinds; Default is 0, so an unset field of this type reads as Default.
 */
namespace NorteZa.HomeModule.ItemSearchPage.ViewModel
{
    public enum SearchType
    {
        Default,
        CarousalSearch
    }
}
