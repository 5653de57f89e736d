/*
 * Entry point of the availability checker. Initialize makes sure the shared shopping list exists
 * on the availability service and then loads the categories. Every appearance re-raises the
 * shopping-list count, since other pages add items. Picking a category opens the products page
 * with the category as navigation data, where its name and id are used. The search and
 * shopping-list buttons open their own pages.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    /// <summary>
    /// Start of the availability checker: the product categories to browse, a search entry and the
    /// shopping list with its item count.
    /// </summary>
    public class AvailabilityHomeViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IAvailabilityAPIService AvailabilityAPIService;

        /// <summary>
        /// Starts as an empty collection so the view has something to bind to before the load
        /// finishes.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> _categories = new ObservableCollection<ReferenceDataResult>();
        public ObservableCollection<ReferenceDataResult> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }

        /// <summary>
        /// Read straight from the service's list (null counts as 0). Nothing here listens to that
        /// list, so the value only refreshes when OnAppearing raises it.
        /// </summary>
        public double ShoppingListCount
        {
            get { return AvailabilityAPIService.ShoppingList?.Count ?? 0; }
        }

        public ICommand ICommandNavigateBack { get; set; }
        public ICommand CategorySelectedCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand ShoppingListCommand { get; set; }

        public AvailabilityHomeViewModel(IApiResponseDeserializer apiResponseDeserializer, IAvailabilityAPIService availabilityAPIService)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            AvailabilityAPIService = availabilityAPIService;
            ICommandNavigateBack = new Command(async () => await NavigationService.PopAsync(true));
            CategorySelectedCommand = new Command<ReferenceDataResult>(async (category) => await ExecuteCategorySelected(category));
            SearchCommand = new Command(async () => await NavigationService.NavigateToAsync<AvailabilityCheckerSearchViewModel>());
            ShoppingListCommand = new Command(async () => await NavigationService.NavigateToAsync<AvailabilityShoppingListViewModel>());
        }

        public override async Task Initialize(object navigationData)
        {
            // Created before anything else so the products, search and shopping-list pages find a
            // collection to use.
            if (AvailabilityAPIService.ShoppingList == null)
            {
                AvailabilityAPIService.ShoppingList = new ObservableCollection<AvailabilityProductResultModel>();
            }
            // Awaited after the list exists, so the list is ready even if the category load fails.
            await LoadCategories();
        }

        public override Task OnAppearing()
        {
            // Items added on the products or search pages change the count while this page is
            // hidden.
            OnPropertyChanged(nameof(ShoppingListCount));
            return base.OnAppearing();
        }

        /// <summary>
        /// Calls the availability home page categories route; a failed call leaves the list empty.
        /// </summary>
        private async Task LoadCategories()
        {
            try
            {
                // The mask is hidden as soon as the response arrives, before deserializing, so an
                // alert below shows without it.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var response = await ApiManager.GetAvailabilityHomePageCategories(new AvailabilityCategoryRequestModel());
                DialogService.HideLoading();
                // A null response or a non-success status shows nothing and leaves Categories
                // unchanged.
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<AvailabilityCategoryResponseModel>(response);
                    if (result?.IsSuccess == true && result.Result != null)
                    {
                        // Assigning a new collection goes through the setter, which raises
                        // Categories for the view.
                        Categories = new ObservableCollection<ReferenceDataResult>(result.Result);
                    }
                    else
                    {
                        // Reached when the server reports failure or gives no result; the message
                        // can be null when there is no error object.
                        await DialogService.ShowAlertAsync(result?.Error?.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }
            }
            catch (Exception ex)
            {
                // Hidden again in case the exception was thrown before the first HideLoading ran.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        private async Task ExecuteCategorySelected(ReferenceDataResult category)
        {
            // A null selection does nothing.
            if (category == null)
                return;
            await NavigationService.NavigateToAsync<AvailabilityProductsViewModel>(category);
        }
    }
}
