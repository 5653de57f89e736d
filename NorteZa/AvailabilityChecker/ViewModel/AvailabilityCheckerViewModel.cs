/*
 * Checks which items on the shared shopping list are available in a set of stores, and shows the
 * results grouped by store. Initialize stores the store list it receives as navigation data in
 * storeList and calls LoadAvailabileProducts. That method builds the request from those stores and
 * the shopping list held by AvailabilityAPIService, then fills ListItems from the response. A 500
 * response or any exception opens the retry page. The retry page gets the current stores and
 * RefreshItemDetails, which replaces storeList and loads again. Selecting a product runs
 * ShowSubstituites, which fills SimilarProducts and sets the visibility flags the view binds to.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.AvailabilityChecker.Model.Requests;
using NorteZa.AvailabilityChecker.Model.Responses;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    public class AvailabilityCheckerViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly ICommonMethodsService CommonMethodsService;
        private readonly IAvailabilityAPIService AvailabilityAPIService;
        /// <summary>
        /// Guards BackHomeAsync against running twice at once, for example on a double tap. It is
        /// cleared in finally, so a failed navigation does not block later taps.
        /// </summary>
        private bool wasPressedBackHome;

        public string PageTitle { get; set; } = "Availability";
        /// <summary>
        /// The stores to query. Initialize or the retry callback sets it. While it is null,
        /// LoadAvailabileProducts returns without calling the API.
        /// </summary>
        List<SelectedOutletModel> storeList;

        /// <summary>
        /// Holds one group per store. It is created on the first successful load and afterwards
        /// cleared and refilled, so later loads keep the same collection instance the view is bound
        /// to.
        /// </summary>
        public ObservableCollection<AvailabilityCheckGroupDisplayModel> _listItems;
        public ObservableCollection<AvailabilityCheckGroupDisplayModel> ListItems
        {
            get
            {
                return _listItems;
            }
            set
            {
                _listItems = value;
                OnPropertyChanged(nameof(ListItems));
            }
        }

        /// <summary>
        /// Heading text for the similar-items area. ShowSubstituites updates it only when the
        /// selected product has similar items.
        /// </summary>
        public string _selectedSimilarProduct;
        public string SelectedSimilarProduct
        {
            get
            {
                return _selectedSimilarProduct;
            }
            set
            {
                _selectedSimilarProduct = value;  
                OnPropertyChanged(nameof(SelectedSimilarProduct));

            }
        }

        /// <summary>
        /// True only when SimilarProducts has at least one entry after a selection.
        /// </summary>
        public bool _showSimilarProducts;
        public bool ShowSimilarProducts
        {
            get { return _showSimilarProducts; }
            set
            {
                _showSimilarProducts = value;
                OnPropertyChanged(nameof(ShowSimilarProducts));
            }
        }
        /// <summary>
        /// Set to true after every selection, even when the list is empty or building it failed.
        /// The area therefore appears once a product has been tapped, while ShowSimilarProducts
        /// decides whether items show.
        /// </summary>
        public bool _showSimilarProductsArea;
        public bool ShowSimilarProductsArea
        {
            get { return _showSimilarProductsArea; }
            set
            {
                _showSimilarProductsArea = value;
                OnPropertyChanged(nameof(ShowSimilarProductsArea));
            }
        }
        public ObservableCollection<AvailabilityCheckStoreSimilarProductDisplayModel> _similarProducts;
        public ObservableCollection<AvailabilityCheckStoreSimilarProductDisplayModel> SimilarProducts
        {
            get { return _similarProducts; }
            set
            {
                _similarProducts = value;
                OnPropertyChanged(nameof(SimilarProducts));
            }
        }

        public ICommand ICommandNavigateBack { get; set; }
        public ICommand ICommandProductSelected { get; set; }
        public ICommand ICommandBackToHome { get; set; }

        public AvailabilityCheckerViewModel(
            IApiResponseDeserializer _apiResponseDeserializer,
            ICommonMethodsService commonMethodsService,
            IAvailabilityAPIService availabilityAPIService
            )
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            AvailabilityAPIService = availabilityAPIService;
            CommonMethodsService = commonMethodsService;


            ICommandNavigateBack = new Command(PerformGoBack);
            // The command parameter is typed as the display row. A null parameter still reaches
            // ShowSubstituites, which then clears the similar list.
            ICommandProductSelected = new Command<AvailabilityCheckStoreProductDisplayModel>(product =>
            {
                ShowSubstituites(product);
            });
            ICommandBackToHome = new Command(async () =>
            {
                 await BackHomeAsync();
            });
        }

        /// <summary>
        /// Expects a List&lt;SelectedOutletModel&gt;; a wrong type throws on the cast and is passed
        /// to TrackError. Null navigation data leaves the page empty.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    storeList = (List<SelectedOutletModel>)navigationData;

                    await LoadAvailabileProducts();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async void PerformGoBack()
        {
            await NavigationService.PopAsync(true);
        }

        /// <summary>
        /// Navigates to the home page first and then calls RemoveBackStackAsync on the navigation
        /// stack that now has home on top.
        /// </summary>
        private async Task BackHomeAsync()
        {
            if (wasPressedBackHome) return;
            wasPressedBackHome = true;
            try
            {
                await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>();
                await NavigationService.RemoveBackStackAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedBackHome = false;
            }
        }

        /// <summary>
        /// Passes the current stores and RefreshItemDetails as SuccessCallback, so the retry page
        /// can return a store list and start a reload on this page.
        /// </summary>
        async Task GoToRetry()
        {
            try
            {
                RetryNavigationData navigationData = new RetryNavigationData();
                navigationData.selectedOutletModels = storeList;
                navigationData.SuccessCallback = RefreshItemDetails;

                await NavigationService.NavigateToAsync<AvailabilityCheckerRetryViewModel>(navigationData);

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// A null list is ignored, which keeps the previous stores and results.
        /// </summary>
        private async void RefreshItemDetails(List<SelectedOutletModel> storeItemList)
        {
            if (storeItemList != null)
            {
                storeList = storeItemList;
                await LoadAvailabileProducts();
            }
        }





        /// <summary>
        /// On success it rebuilds ListItems. A 500 response or an exception opens the retry page.
        /// Any other non-success status only hides the loading indicator. The finally block hides
        /// loading on every path, including the early return.
        /// </summary>
        private async Task LoadAvailabileProducts()
        {
            try
            {
                if (storeList == null) return;
                var request = new AvailabilityCheckRequestModel()
                {
                    Action = Constants.AVAILABILITY_CHECK,
                    ClientId = Constants.CLIENT_ID,
                    DeviceId = Constants.DEVICE_ID,
                    DeviceType = Constants.DEVICE_TYPE,
                    Parameters = new AvailabilityCheckerParametersModel
                    {
                        StoreIds = storeList?.Select(o => o.OutletCode)?.ToList(),
                        ItemIds = AvailabilityAPIService.ShoppingList?.Select(o => o.Id)?.ToList(),
                    }
                };

                DialogService.ShowLoading();

                var response = await ApiManager.GetAvailabilityCheckAvailability(request);

                // Requires a non-null response with a success status code. Loading is hidden
                // before deserialization starts.
                if (response?.IsSuccessStatusCode == true)
                {
                    DialogService.HideLoading();
                    var resp = await ApiResponseDeserializer.GetResponseDeserialized<AvailabilityCheckStoreProductResponse>(response);
                    if (resp?.IsSuccess == true)
                    {
                        // Only a successful result with at least one store replaces the list. An
                        // empty or failed result leaves the previous ListItems on screen.
                        if (resp.Result?.Count > 0)
                        {
                            // Checks the backing field, so the first load assigns through the
                            // property and raises a change notification for the new collection.
                            if (_listItems == null)
                            {
                                ListItems = new ObservableCollection<AvailabilityCheckGroupDisplayModel>();
                            }
                            else
                            {
                                ListItems.Clear();
                            }
                            foreach (var store in resp.Result)
                            {
                                var group = new AvailabilityCheckGroupDisplayModel()
                                {
                                    StoreId = store.StoreId,
                                    StoreName = store.StoreName
                                };

                                foreach (var product in store.Items)
                                {
                                    var unit = CommonMethodsService.GetUnit(product.BaseUnit);
                                    double? baseQty = null;
                                    // When BaseUnit is "NO", baseQty stays null. For example,
                                    // BaseUnit "NO" with BaseQuantity 500 passes null, not 500, to
                                    // GetItemDescriptionWithMeasurements.
                                    if (product.BaseUnit != "NO")
                                    {
                                        baseQty = product.BaseQuantity;
                                    }

                                    var displayProduct = new AvailabilityCheckStoreProductDisplayModel
                                    {
                                        Product = product,
                                        PriceAmount = CommonMethodsService.GetItemDescriptionWithMeasurements(
                                            product.Currency,
                                            product.PricePerUnit,
                                            baseQty,
                                            unit),
                                        ShowSearchIcon = CommonMethodsService.ShowSearchSubstituteIcon(product.StatusId)
                                    };

                                    // Only the first promotion affects the row. Products without
                                    // promotions keep PromotionDescription unset.
                                    var promotion = product.Promotions?.FirstOrDefault();


                                    if(promotion != null)
                                    {
                                        displayProduct.PromotionDescription = CommonMethodsService.GetPromoDescription(product ,promotion);
                                    }

                                    group.Add(displayProduct);

                                }

                                ListItems.Add(group);
                            }
                        }
                    }
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    // Only a 500 status leads to the retry page. Other failures, such as 404,
                    // leave the current list unchanged.
                    await GoToRetry();
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from deserializing, opens the retry page before the
                // error is tracked.
                await GoToRetry();
                TrackError(e);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Clears the previous product's similar items first. A null product, or one without
        /// similar items, therefore ends with an empty list and ShowSimilarProducts false.
        /// </summary>
        private void ShowSubstituites(AvailabilityCheckStoreProductDisplayModel product)
        {
            try
            {
                if (_similarProducts == null)
                {
                    SimilarProducts = new ObservableCollection<AvailabilityCheckStoreSimilarProductDisplayModel>();
                }
                else
                {
                    SimilarProducts.Clear();
                }

                if (product != null)
                {
                    if (product.Product.SimilarProducts?.Count > 0)
                    {
                        SelectedSimilarProduct = "Similar items for " + product.Product.Name;
                        // At most Settings.MaxSimilarProductsCount items are shown. For example,
                        // with 12 similar items and a limit of 5, the first 5 in response order
                        // are added.
                        foreach (var similar in product.Product.SimilarProducts.Take(Settings.MaxSimilarProductsCount))
                        {
                            // The first promotion, if any, decides the branch. Both branches
                            // compute PriceAmount the same way; only the promoted one adds
                            // PromotionDescription.
                            if (similar.Promotions?.FirstOrDefault() == null)
                            {
                                var measurements = CommonMethodsService.GetUnit(similar.BaseUnit);
                                double? baseQty = null;
                                if (similar.BaseUnit != "NO")
                                {
                                    baseQty = similar.BaseQuantity;
                                }

                                SimilarProducts.Add(new AvailabilityCheckStoreSimilarProductDisplayModel
                                {
                                    Product = similar,
                                    PriceAmount = CommonMethodsService.GetItemDescriptionWithMeasurements(
                                        similar.Currency,
                                        similar.PricePerUnit,
                                        baseQty,
                                        measurements)
                                });
                            }
                            else
                            {
                                var promotion = similar.Promotions?.FirstOrDefault();
                                // The current price is Price minus SavePrice. For example, Price
                                // 250 and SavePrice 50 give "200.00" and "250.00". With the ##.00
                                // format, a value under 1 such as 0.5 prints as ".50".
                                string promo = $"Now {similar.Currency}. {promotion.Price - promotion.SavePrice:##.00}, was Rs. {promotion.Price:##.00}";
                                var measurements = CommonMethodsService.GetUnit(similar.BaseUnit);
                                double? baseQty = null;
                                if (similar.BaseUnit != "NO")
                                {
                                    baseQty = similar.BaseQuantity;
                                }
                                SimilarProducts.Add(new AvailabilityCheckStoreSimilarProductDisplayModel
                                {
                                    Product = similar,
                                    PromotionDescription = promo,
                                    PriceAmount = CommonMethodsService.GetItemDescriptionWithMeasurements(
                                        similar.Currency,
                                        similar.PricePerUnit,
                                        baseQty,
                                        measurements
                                        )
                                });
                            }

                        }

                    }
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                // Runs even after an exception, so the flags match whatever items were added
                // before the failure.
                ShowSimilarProducts = _similarProducts?.Count > 0;
                ShowSimilarProductsArea = true;
            }
        }
    }
}
