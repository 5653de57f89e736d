/*
 * Pairs a SearchRequestParamModel with a SearchType so both are passed as one object.
 */
using NorteZa.HomeModule.HomePage.Model;

namespace NorteZa.HomeModule.ItemSearchPage.ViewModel
{
    public class SearchNavigationParams
    {
        public SearchRequestParamModel Params { get; set; }

        public SearchType SearchType { get; set; }

        /// <summary>
        /// Leaving out type gives SearchType.Default; parameters is stored as given, with no null
        /// check.
        /// </summary>
        public SearchNavigationParams(SearchRequestParamModel parameters,SearchType type=SearchType.Default)
        {
            Params = parameters;
            SearchType = type;
        }
    }
}
