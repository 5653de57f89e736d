/*
 * Lists products and lets each be added to the shopping list on the availability service. The
 * search page derives from this class, so loading and adding are protected and take a ready-made
 * request. Category navigation data sets the title and the request's category id. AddToList skips
 * products whose Id is already listed, copies the list's count to the service's ShoppingListCount,
 * and raises this page's count.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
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
    /// The products of one category (navigation data: its ReferenceDataResult); each can be added
    /// to the availability shopping list.
    /// </summary>
    public class AvailabilityProductsViewModel : BaseViewModel
    {
        /// <summary>
        /// Protected so the search subclass can use the same deserializer and shared service.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        protected readonly IAvailabilityAPIService AvailabilityAPIService;

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// Starts empty so the view can bind before any load finishes.
        /// </summary>
        private ObservableCollection<AvailabilityProductResultModel> _products = new ObservableCollection<AvailabilityProductResultModel>();
        public ObservableCollection<AvailabilityProductResultModel> Products
        {
            get { return _products; }
            set
            {
                _products = value;
                OnPropertyChanged(nameof(Products));
            }
        }

        /// <summary>
        /// Derived from the shared list, null counting as 0. AddToList and nothing else raises it
        /// here.
        /// </summary>
        public double ShoppingListCount
        {
            get { return AvailabilityAPIService.ShoppingList?.Count ?? 0; }
        }

        public ICommand ICommandNavigateBack { get; set; }
        public ICommand AddToListCommand { get; set; }
        public ICommand ShoppingListCommand { get; set; }

        public AvailabilityProductsViewModel(IApiResponseDeserializer apiResponseDeserializer, IAvailabilityAPIService availabilityAPIService)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            AvailabilityAPIService = availabilityAPIService;
            ICommandNavigateBack = new Command(async () => await NavigationService.PopAsync(true));
            AddToListCommand = new Command<AvailabilityProductResultModel>(product => AddToList(product));
            ShoppingListCommand = new Command(async () => await NavigationService.NavigateToAsync<AvailabilityShoppingListViewModel>());
        }

        public override async Task Initialize(object navigationData)
        {
            // Any other navigation data, null included, leaves the title empty and loads nothing.
            if (navigationData is ReferenceDataResult category)
            {
                PageTitle = category.name;
                // The category's id becomes the request's CategoryId, and its name becomes the
                // page title.
                await LoadProducts(new AvailabilityProductRequestModel { CategoryId = category.id });
            }
        }

        /// <summary>
        /// Calls the availability products route; a failed call leaves the list empty.
        /// </summary>
        protected async Task LoadProducts(AvailabilityProductRequestModel request)
        {
            try
            {
                // Same mask handling as on the home page: hidden before deserializing so an alert
                // can show.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var response = await ApiManager.GetAvailabilityCategoryProducts(request);
                DialogService.HideLoading();
                // A null response or a non-success status shows nothing and keeps the current
                // products.
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<AvailabilityProductResponseModel>(response);
                    if (result?.IsSuccess == true)
                    {
                        // A success with a null Result gives an empty list, so the previous
                        // results are cleared rather than kept.
                        Products = new ObservableCollection<AvailabilityProductResultModel>(result.Result ?? Enumerable.Empty<AvailabilityProductResultModel>());
                    }
                    else
                    {
                        // The server's error message is shown, possibly null; Products stays as it
                        // was.
                        await DialogService.ShowAlertAsync(result?.Error?.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }
            }
            catch (Exception ex)
            {
                // Hidden again in case the exception was thrown before the first HideLoading.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Adds the product to the shared shopping list once; a product already on it is skipped.
        /// </summary>
        protected void AddToList(AvailabilityProductResultModel product)
        {
            if (product == null)
                return;
            // Created here too, because this page can be reached without the home page having made
            // the list.
            if (AvailabilityAPIService.ShoppingList == null)
            {
                AvailabilityAPIService.ShoppingList = new ObservableCollection<AvailabilityProductResultModel>();
            }
            // Duplicates are judged by Id alone: with Id 5 already listed, adding another product
            // with Id 5 keeps the count at 1.
            if (!AvailabilityAPIService.ShoppingList.Any(o => o.Id == product.Id))
            {
                AvailabilityAPIService.ShoppingList.Add(product);
            }
            // Written even when nothing was added, so the service's count field always matches its
            // list.
            AvailabilityAPIService.ShoppingListCount = AvailabilityAPIService.ShoppingList.Count;
            OnPropertyChanged(nameof(ShoppingListCount));
        }
    }
}
