/*
 * Reuses the products page's list, loading and add-to-list behaviour. The only difference is that
 * the request is built from the typed text instead of a category id.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.DeserializeService;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    /// <summary>
    /// Searches the availability products by name; results are added to the shopping list as on
    /// the products page.
    /// </summary>
    public class AvailabilityCheckerSearchViewModel : AvailabilityProductsViewModel
    {
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public ICommand SearchCommand { get; set; }

        public AvailabilityCheckerSearchViewModel(IApiResponseDeserializer apiResponseDeserializer, IAvailabilityAPIService availabilityAPIService)
            : base(apiResponseDeserializer, availabilityAPIService)
        {
            SearchCommand = new Command(async () => await ExecuteSearch());
        }

        /// <summary>
        /// Replaces the base category load, so the page opens with an empty list until the first
        /// search.
        /// </summary>
        public override Task Initialize(object navigationData)
        {
            return Task.CompletedTask;
        }

        private async Task ExecuteSearch()
        {
            // Blank or whitespace-only text sends no request and leaves the previous results in
            // place.
            if (string.IsNullOrWhiteSpace(SearchText))
                return;
            // The text is trimmed first, so "  milk " is searched as "milk".
            await LoadProducts(new AvailabilityProductRequestModel { SearchText = SearchText.Trim() });
        }
    }
}
