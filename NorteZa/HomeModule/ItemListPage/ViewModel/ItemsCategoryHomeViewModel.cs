using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CategoryModule.Model;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace NorteZa.HomeModule.ItemListPage.ViewModel
{
    /// <summary>
    /// Items of one category (ItemsCategoryHomePage). The navigation parameter is the
    /// SearchRequestParamModel built by the category pages; the items are found, paged and put
    /// in the cart as on the item search page, whose view model this one extends. The row of
    /// chips above the list shows the category's subcategories.
    /// </summary>
    public class ItemsCategoryHomeViewModel : ItemSearchPageViewModel
    {
        private readonly IApiResponseDeserializer apiResponseDeserializer;
        private string _categoryTitle;
        private ObservableCollection<ReferenceDataResult> _categoryList = new ObservableCollection<ReferenceDataResult>();

        public string CategoryTitle
        {
            get { return _categoryTitle; }
            set
            {
                _categoryTitle = value;
                OnPropertyChanged(nameof(CategoryTitle));
            }
        }

        public ObservableCollection<ReferenceDataResult> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                OnPropertyChanged(nameof(CategoryList));
            }
        }

        /// <summary>
        /// The page's list binds Items; it is the search page's ItemList.
        /// </summary>
        public InfiniteScrollCollection<ItemsCategoryHomeModel> Items => ItemList;

        public string CartItemCount => CartCount;

        public ICommand SubCategorySelectedCommand { get; set; }
        public ICommand ItemSearchTappedCommand { get; set; }

        public ItemsCategoryHomeViewModel(
            IApiResponseDeserializer _apiResponseDeserializer,
            IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository,
            IViewModelRepositoryService<SearchRepositoryService> _searchRepository)
            : base(_apiResponseDeserializer, _CartItemsRepository, _searchRepository)
        {
            apiResponseDeserializer = _apiResponseDeserializer;
            SubCategorySelectedCommand = new Command<ReferenceDataResult>(async (x) => await ExecuteSubCategorySelected(x));
            ItemSearchTappedCommand = new Command(async () => await ExecuteItemSearchTapped());
        }

        /// <summary>
        /// Loads the first page of the category's items at once (as a carousel search does) and
        /// the subcategory chips.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            if (navigationData is SearchRequestParamModel parameters)
            {
                parameters.freeText = parameters.freeText ?? string.Empty;
                CategoryTitle = parameters.freeText;
                // The category id selects the items; the name as search text would start a second
                // first-page search from the SearchString setter and list every item twice.
                parameters.freeText = string.Empty;
                await base.Initialize(new SearchNavigationParams(parameters, SearchType.CarousalSearch));
                OnPropertyChanged(nameof(Items));
                await LoadSubCategoriesAsync(parameters);
            }
        }

        private async Task LoadSubCategoriesAsync(SearchRequestParamModel parameters)
        {
            try
            {
                var request = new CategoryRequestModel()
                {
                    ClientId = Constants.CLIENT_ID,
                    DeviceId = Constants.DEVICE_ID,
                    DeviceType = Constants.DEVICE_TYPE,
                    Date = DateTime.UtcNow,
                    ObjectId = string.Empty,
                    ParentId = parameters.categoryId,
                    Type = Constants.REF_PRODUCT_CATEGORY,
                    IsAgeVerified = parameters.IsAgeVerified,
                    DeliveryAddressId = parameters.deliveryAddressId ?? string.Empty,
                    StoreId = parameters.storeId ?? string.Empty
                };
                var response = await ApiManager.GetCategoryReferenceData(request);
                if (response.IsSuccessStatusCode)
                {
                    var categoryResponse = await apiResponseDeserializer.GetResponseDeserialized<CategoryResponseModel>(response);
                    if (categoryResponse.IsSuccess && categoryResponse.Result?.ReferenceDataResponse != null)
                    {
                        CategoryList = new ObservableCollection<ReferenceDataResult>(categoryResponse.Result.ReferenceDataResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// A chip opens that subcategory's items in place of this page.
        /// </summary>
        private async Task ExecuteSubCategorySelected(ReferenceDataResult category)
        {
            if (category == null || searchParams == null)
            {
                return;
            }
            var parameters = new SearchRequestParamModel()
            {
                categoryId = category.id,
                freeText = category.name,
                deliveryAddressId = searchParams.deliveryAddressId,
                storeId = searchParams.storeId,
                IsAgeVerified = searchParams.IsAgeVerified,
                pageNo = 0
            };
            await NavigationService.NavigateToAsync<ItemsCategoryHomeViewModel>(parameters);
            await NavigationService.RemoveLastFromBackStackAsync();
        }

        private async Task ExecuteItemSearchTapped()
        {
            var parameters = new SearchRequestParamModel()
            {
                freeText = string.Empty,
                deliveryAddressId = searchParams?.deliveryAddressId,
                storeId = searchParams?.storeId,
                pageNo = 0
            };
            await NavigationService.NavigateToAsync<ItemSearchPageViewModel>(new SearchNavigationParams(parameters, SearchType.Default));
        }
    }
}
