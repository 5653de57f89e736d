/*
 * Drives one level of a category drill-down page: Initialize reads a SubCategoryNavigation, sets
 * the title and asks the API for the children of the given category. When children come back, it
 * builds a list with a synthetic "All" row first, followed by the returned rows. When none come
 * back, it opens the item search instead. Picking a row either opens the item listing or pushes
 * another instance of this view model one level deeper. _category is set in Initialize and read by
 * the loading and search steps, and isFinalLevel is set by the load and read on selection, so
 * Initialize must run before any selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.CategoryModule.Model;
using NorteZa.Helpers;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.ItemListPage.ViewModel;
using Settings = NorteZa.Helpers.Settings;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.CategoryModule.ViewModel
{
    public class SubCategoryViewModel : Helpers.DIBaseViewModel.BaseViewModel
    {
        #region private variables
        /// <summary>
        /// Turns the HTTP response from the category call into a CategoryResponseModel.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private ObservableCollection<ReferenceDataResult> _categoryList;
        private ReferenceDataResult _selectedItem;
        /// <summary>
        /// Parent category received through navigation. It is the source for the "All" row and for
        /// the search text.
        /// </summary>
        private ReferenceDataResult _category;
        private string _title;
        /// <summary>
        /// Copied from IsComplete on each load that returns rows. Until then it stays false, so a
        /// selection pushes another sub-category page.
        /// </summary>
        private bool isFinalLevel;
        private bool isAgeVerify;
        #endregion

        #region properties
        public ObservableCollection<ReferenceDataResult> CategoryList
        {
            get
            {
                return _categoryList;
            }

            set
            {
                _categoryList = value;
                OnPropertyChanged(nameof(CategoryList));
            }
        }

        public ReferenceDataResult SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public string Title {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public bool IsAgeVerify
        {
            get
            {
                return isAgeVerify;
            }

            set
            {
                isAgeVerify = value;
                OnPropertyChanged(nameof(IsAgeVerify));
            }
        }
        #endregion

        /// <summary>
        /// A single instance shared by every selection. Each item-listing selection overwrites
        /// categoryId, freeText and IsAgeVerified, but only one of storeId or deliveryAddressId, so
        /// the other keeps any earlier value.
        /// </summary>
        public SearchRequestParamModel searchParams { get; set; }

        #region command
        public ICommand CategorySelectedCommand { get; set; }

        public ICommand GoHomeCommand { get; set; }
        #endregion

        #region constructor
        public SubCategoryViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
           
            // Both commands wrap methods that catch their own exceptions, so a failure is passed
            // to TrackError rather than out of the command.
            CategorySelectedCommand = new Command<ReferenceDataResult>(async (x) => await CategorySelectedAsync(x));
            GoHomeCommand = new Command(async () => await GoHomeAsync());
            searchParams = new SearchRequestParamModel();
        }
        #endregion

        #region methods
        public override async Task Initialize(object navigationData)
        {
            try
            {
                // A different payload type throws InvalidCastException, and null makes the next
                // line throw. Both are caught below, which leaves the page without a title or
                // list.
                var navigationParams = (SubCategoryNavigation)navigationData;
                _category = navigationParams.SubCategory;
                IsAgeVerify = navigationParams.IsVerify;
                

                // Case-sensitive match on "All". For such an entry the title comes from titleStr,
                // which is where the load step's "All" row keeps the parent's name.
                if (_category.name.Equals("All"))
                {
                    Title = _category.titleStr;
                }
                else {
                    Title = _category.name;
                }

                // _category was already dereferenced above, so it is non-null by this point.
                await LoadSubCategoriesAsync(_category?.id);
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        private async Task CategorySelectedAsync(ReferenceDataResult category)
        {
            try
            {
                if (category == null)
                {
                    return;
                }

                // isFinalLevel is tested before IsAll, but both branches fill searchParams the
                // same way and open the same item listing.
                if (isFinalLevel)
                {

                    // This branch keys on deliveryOptionFlag, while loading and search key on
                    // pickupFlag. A null flag throws here and ends in the catch.
                    if (Settings.Settings.deliveryOptionFlag.Equals("Pickup"))
                    {
                        searchParams.storeId = Settings.Settings.outletIdFlag;
                    }
                    else
                    {
                        searchParams.deliveryAddressId = Settings.Settings.deliveryAddressIdFlag;
                    }
                    searchParams.categoryId = category.id;
                    searchParams.freeText = category.name;
                    searchParams.IsAgeVerified = IsAgeVerify;
                    // For example, picking a row with id "42" named "Juice" sends categoryId "42"
                    // and freeText "Juice".
                    await NavigationService.NavigateToAsync<ItemsCategoryHomeViewModel>(searchParams);
                }
                else if (category.IsAll)
                {
                    if (Settings.Settings.deliveryOptionFlag.Equals("Pickup"))
                    {
                        searchParams.storeId = Settings.Settings.outletIdFlag;
                    }
                    else
                    {
                        searchParams.deliveryAddressId = Settings.Settings.deliveryAddressIdFlag;
                    }
                    searchParams.categoryId = category.id;
                    searchParams.freeText = category.name;
                    searchParams.IsAgeVerified = IsAgeVerify;
                    await NavigationService.NavigateToAsync<ItemsCategoryHomeViewModel>(searchParams);

                }
                else
                {

                    // Not final and not "All": opens a fresh SubCategoryViewModel one level down,
                    // passing the age flag along.
                    SubCategoryNavigation subCategoryNavigation = new SubCategoryNavigation();
                    subCategoryNavigation.SubCategory = category;
                    subCategoryNavigation.IsVerify = IsAgeVerify;

                    await NavigationService.NavigateToAsync<SubCategoryViewModel>(subCategoryNavigation);
                }
                // Reached only after a navigation completes without throwing.
                SelectedItem = null;
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }

            await Task.CompletedTask;
        }

        private async Task GoHomeAsync()
        {
            try
            {
                // Returns to the home view model with the Categories tab name passed as a string.
                await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>(HomeCategoryTabSwitcher.Categories.ToString());
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        private async Task LoadSubCategoriesAsync(string categoryId)
        {
            try
            {
                // The finally block hides this on every exit, including a non-success HTTP status,
                // which otherwise does nothing.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Clear);

                // Requests product-category reference data whose parent is categoryId.
                // IsAgeVerified carries IsAgeVerify only when both TimeService checks return true;
                // otherwise it is false.
                var getCatgoryParam = new CategoryRequestModel()
                {
                    ClientId = Constants.CLIENT_ID,
                    DeviceId = Constants.DEVICE_ID,
                    DeviceType = Constants.DEVICE_TYPE,
                    Date = DateTime.UtcNow,
                    ObjectId = string.Empty,
                    ParentId = categoryId,
                    Type = Constants.REF_PRODUCT_CATEGORY,
                    IsAgeVerified = TimeService.checkCreateDate() ? (TimeService.checkCurrentTime() ? IsAgeVerify : false) : false
                };

                // Pickup sends the outlet as StoreId, and delivery sends the address id. The
                // unused one goes as an empty string.
                if (Settings.Settings.pickupFlag)
                {
                    getCatgoryParam.DeliveryAddressId = string.Empty;
                    getCatgoryParam.StoreId = Settings.Settings.outletIdFlag;
                }
                else
                {
                    getCatgoryParam.DeliveryAddressId = Settings.Settings.deliveryAddressIdFlag;
                    getCatgoryParam.StoreId = string.Empty;
                }

                var param = JsonConvert.SerializeObject(getCatgoryParam);
                var response = await ApiManager.GetCategoryReferenceData(getCatgoryParam);

                // On a failed status no alert is shown and CategoryList keeps its previous value.
                if (response.IsSuccessStatusCode)
                {
                    var getCategoryResponse = await ApiResponseDeserializer.GetResponseDeserialized<CategoryResponseModel>(response);
                    if (getCategoryResponse.IsSuccess)
                    {
                        // The null-conditional chain makes a missing Result or list compare as not
                        // greater than zero, so it goes to search like an empty list.
                        if (getCategoryResponse.Result?.ReferenceDataResponse?.Count > 0)
                        {
                            // A new collection replaces the old one, so the setter raises a single
                            // property change before the rows are added.
                            CategoryList = new ObservableCollection<ReferenceDataResult>();

                            isFinalLevel = getCategoryResponse.Result.IsComplete;


                            // The "All" row copies the parent's id and details, so selecting it
                            // lists the parent category itself. For example, a parent "Drinks"
                            // with three children gives four rows: "All" carrying the Drinks id,
                            // then the three children.
                            ReferenceDataResult refData = new ReferenceDataResult();
                            refData.name = "All";
                            refData.IsAll = true;
                            refData.description =_category.description;
                            refData.id = _category.id;
                            refData.imageUrl =_category.imageUrl;
                            refData.isActive = _category.isActive;
                            refData.max = _category.max;
                            refData.min = _category.min;
                            refData.order = _category.order;
                            refData.thumbnail = _category.thumbnail;
                            refData.titleStr = _category.name;
                            CategoryList.Add(refData);

                            foreach (ReferenceDataResult data in getCategoryResponse.Result.ReferenceDataResponse)
                            {
                                CategoryList.Add(data);
                            }
                        }
                        else
                        {
                            // With no sub-categories the search page opens, and then the last
                            // back-stack entry is removed after that navigation.
                            await NavigateToSearchAsync(categoryId);
                            await NavigationService.RemoveLastFromBackStackAsync();
                        }
                    }
                    else
                    {
                        // A response with IsSuccess false shows the server's error message in an
                        // alert.
                        await DialogService.ShowAlertAsync(getCategoryResponse.Error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        private async Task NavigateToSearchAsync(string categoryId)
        {
            try
            {
                // This local variable hides the searchParams property. With categoryId null and
                // freeText set to the parent's name, the search is by text only, starting from
                // page 0.
                SearchRequestParamModel searchParams = new SearchRequestParamModel()
                {
                    categoryId = null,
                    freeText = _category.name,
                    pageNo = 0
                };

                // Uses the same pickup or delivery split as the category request.
                if (Settings.Settings.pickupFlag)
                {
                    searchParams.deliveryAddressId = string.Empty;
                    searchParams.storeId = Settings.Settings.outletIdFlag;
                }
                else
                {
                    searchParams.deliveryAddressId = Settings.Settings.deliveryAddressIdFlag;
                    searchParams.storeId = string.Empty;
                }

                // Wraps the parameters with SearchType.Default for the search page.
                var navigationParams = new SearchNavigationParams(searchParams, SearchType.Default);
                await NavigationService.NavigateToAsync<ItemSearchPageViewModel>(navigationParams);

            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        #endregion
    }
}
