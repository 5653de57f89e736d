/*
 * Backs a product search page. Text of three or more characters in SearchString clears the result
 * list and fetches the first page from the search API through loadSearchDataAsync. The
 * InfiniteScrollCollection built in the constructor then pulls later pages as the user scrolls,
 * until the server's total count is reached. The price and category filter works in two steps:
 * NavigateToFilterPage hands GetFilterValues to the filter page as a callback, that callback
 * stores the range and raises a static flag, and AppearingCurrentPage then runs
 * LoadSearchDataByPriceRangeAsync instead of reloading the cart. Search-box suggestions come from
 * a local search table that the constructor loads and UpdateList filters. LoadCart reads the
 * stored cart and recomputes discounts and totals. Every loader writes into the shared
 * searchParams object before sending it.
 */
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.HomeModule.ItemSearchPage.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Helpers.Settings;
using NorteZa.ShopingCart.Model;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.Utills;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace NorteZa.HomeModule.ItemSearchPage.ViewModel
{
    /// <summary>
    /// NavigationService, DialogService, ApiManager and TrackError are used throughout but are not
    /// declared here; they are reached through the base class. Almost every method catches its own
    /// exceptions and passes them to TrackError, so a failure leaves the current screen state as it
    /// was rather than surfacing to the caller.
    /// </summary>
    public class ItemSearchPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so the price range carries over between instances of this view model.
        /// </summary>
        public static double MinValue { get; set; }
        /// <summary>
        /// Sent as attribute2 of the price filter and handed to the filter page as its starting
        /// maximum. Like MinValue it is written only by GetFilterValues.
        /// </summary>
        public static double MaxValue { get; set; }
        /// <summary>
        /// Set by GetFilterValues and sent as attribute3 of the price filter. Unlike the price
        /// range this is per instance, so a fresh view model starts with null here even though
        /// MinValue and MaxValue keep their last values.
        /// </summary>
        public string DepartmetCategoryID { get; set; }
        public string DepartmetSubCategoryID { get; set; }

        #region Properties

        bool _isLoadBusy;
        /// <summary>
        /// Raised only around pages fetched by OnLoadMore. The first page loaded from Initialize or
        /// SearchItems does not touch it and relies on the loading dialog instead.
        /// </summary>
        public bool IsLoadBusy
        {
            get { return _isLoadBusy; }
            set
            {
                _isLoadBusy = value;
                OnPropertyChanged(nameof(IsLoadBusy));
            }
        }
        string _searchTerm;
        /// <summary>
        /// Comes from the navigation data in Initialize and is then changed in place by every
        /// loader (page number, page size, store or address, free text, filters). Until Initialize
        /// has set it, any search path throws on the first property write and ends in that method's
        /// catch.
        /// </summary>
        public SearchRequestParamModel searchParams { get; set; }
        /// <summary>
        /// Unlike SearchString, this setter filters locally over _totalItemList through
        /// FilterItemList and sends no request.
        /// </summary>
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                if (_searchTerm != value)
                {
                    _searchTerm = value;
                    OnPropertyChanged(nameof(SearchTerm));
                    FilterItemList(_searchTerm);
                }
            }
        }
        /// <summary>
        /// Turns an HTTP response body into a typed result. Both search loaders use it to read
        /// SearchResponse.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Local cart store. LoadCart reads every row from it, and CalculationAsync reads
        /// promotion-specific subsets.
        /// </summary>
        readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        /// <summary>
        /// Local table of searchable item names, read once by GetListItemsAsync to feed the
        /// suggestion list.
        /// </summary>
        readonly IViewModelRepositoryService<SearchRepositoryService> SearchRepository;

        private InfiniteScrollCollection<ItemsCategoryHomeModel> _itemList;
        private List<string> _itemListView;
        private InfiniteScrollCollection<ItemsCategoryHomeModel> _totalItemList;
        /// <summary>
        /// Raw rows from the local search table. UpdateList joins them with fullTrimmedList on
        /// ItemCode, so both must be loaded before suggestions can appear.
        /// </summary>
        private List<SearchTable> fullItemsList;
        /// <summary>
        /// The same items reduced to code and a trimmed, lower-cased name and ordered by ItemCode.
        /// This ordering decides which five suggestions survive the cap in UpdateList.
        /// </summary>
        private List<TypeConverter> fullTrimmedList;
        bool _isFooterVisible;
        /// <summary>
        /// Acts as the no-results indicator. It is set when a search returns no items, when the
        /// HTTP status is not a success, and when local filtering matches nothing.
        /// </summary>
        public bool IsFooterVisible
        {
            get { return _isFooterVisible; }
            set
            {
                if (_isFooterVisible != value)
                {
                    _isFooterVisible = value;
                    OnPropertyChanged(nameof(IsFooterVisible));
                }
            }
        }

        /// <summary>
        /// Starts true so a loader shows from the moment the page binds. Initialize and every
        /// completed search set it to false.
        /// </summary>
        private bool _isLoaderVisible = true;
        public bool IsLoaderVisible
        {
            get { return _isLoaderVisible; }
            set
            {
                if (_isLoaderVisible != value)
                {
                    _isLoaderVisible = value;
                    OnPropertyChanged(nameof(IsLoaderVisible));
                }
            }
        }
        private string _cartCount = "";
        /// <summary>
        /// Holds the number of cart rows, not the sum of their quantities. It is written only when
        /// the cart has rows; for an empty cart the old text stays and IsCartCountVisible hides it.
        /// </summary>
        public string CartCount
        {
            get { return _cartCount; }
            set
            {
                if (_cartCount != value)
                {
                    _cartCount = value;
                    OnPropertyChanged(nameof(CartCount));
                }
            }
        }
        string _searchString = "";
        /// <summary>
        /// The setter starts SearchItems without awaiting it. The returned task is dropped, so the
        /// property change completes at once and SearchItems must catch its own errors, which it
        /// does.
        /// </summary>
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                if (_searchString != value)
                {
                    _searchString = value;
                    OnPropertyChanged(nameof(SearchString));
                    SearchItems();
                }
            }
        }
        bool _isCartCountVisible;
        public bool IsCartCountVisible
        {
            get { return _isCartCountVisible; }
            set
            {
                if (_isCartCountVisible != value)
                {
                    _isCartCountVisible = value;
                    OnPropertyChanged(nameof(IsCartCountVisible));
                }
            }
        }

        /// <summary>
        /// The constructor assigns the instance that carries the paging handlers. Initialize,
        /// SearchItems and LoadSearchDataByPriceRangeAsync add to or clear that same instance
        /// rather than replacing it.
        /// </summary>
        public InfiniteScrollCollection<ItemsCategoryHomeModel> ItemList
        {
            get { return _itemList; }
            set
            {
                _itemList = value;
                OnPropertyChanged(nameof(ItemList));
            }
        }
        /// <summary>
        /// Suggestion strings for the search box, filled by UpdateList. They are lower-cased
        /// because they come from fullTrimmedList, and there are at most five once more than five
        /// names match.
        /// </summary>
        public List<string> ItemListView
        {
            get { return _itemListView; }
            set
            {
                _itemListView = value;
                OnPropertyChanged(nameof(ItemListView));
            }
        }
        /// <summary>
        /// Last keyword of three or more characters that UpdateList received. SearchCompleted
        /// commits it to SearchString.
        /// </summary>
        private string _searchItem;

        /// <summary>
        /// Rebuilt from the local cart store on every LoadCart call. CalculateAmount sums ItemTotal
        /// over it.
        /// </summary>
        private ObservableCollection<ShoppingCartModel> cartItems = new ObservableCollection<ShoppingCartModel>();
        public ObservableCollection<ShoppingCartModel> CartItems
        {
            get { return cartItems; }
            set
            {
                cartItems = value;
                OnPropertyChanged(nameof(CartItems));
            }
        }
        private double deliveryCharge;
        /// <summary>
        /// Written only when the cart has rows: zero for pickup, otherwise the stored charge. An
        /// empty cart leaves the previous value in place.
        /// </summary>
        public double DeliveryCharge
        {
            get { return deliveryCharge; }
            set
            {
                deliveryCharge = value;
                OnPropertyChanged(nameof(DeliveryCharge));
            }
        }
        private double subTotal;
        /// <summary>
        /// Sum of ItemTotal over CartItems, written only for a non-empty cart.
        /// </summary>
        public double SubTotal
        {
            get { return subTotal; }
            set
            {
                subTotal = value;
                OnPropertyChanged(nameof(SubTotal));
            }
        }
        private double total;
        /// <summary>
        /// Subtotal plus delivery minus discounts. It is set to zero directly when the cart is
        /// empty.
        /// </summary>
        public double Total
        {
            get { return total; }
            set
            {
                total = value;
                OnPropertyChanged(nameof(Total));
            }
        }
        private double keelsDiscountTotal;
        /// <summary>
        /// Discount from the first promotion family in CalculationAsync. It is shown on its own and
        /// also included in DiscountTotal.
        /// </summary>
        public double KeelsDiscountTotal
        {
            get { return keelsDiscountTotal; }
            set
            {
                keelsDiscountTotal = value;
                OnPropertyChanged(nameof(KeelsDiscountTotal));
            }
        }
        private double nexusDiscountTotal;
        /// <summary>
        /// Discount from the second promotion family in CalculationAsync, likewise included in
        /// DiscountTotal.
        /// </summary>
        public double NexusDiscountTotal
        {
            get { return nexusDiscountTotal; }
            set
            {
                nexusDiscountTotal = value;
                OnPropertyChanged(nameof(NexusDiscountTotal));
            }
        }
        private double discountTotal;
        /// <summary>
        /// Sum of the two family discounts. CalculateAmount subtracts it from the subtotal, so
        /// CalculationAsync has to finish first.
        /// </summary>
        public double DiscountTotal
        {
            get { return discountTotal; }
            set
            {
                discountTotal = value;
                OnPropertyChanged(nameof(DiscountTotal));
            }
        }

        private string categoryName;
        /// <summary>
        /// Taken from searchParams.categoryName in Initialize and bound for display only. No search
        /// reads it.
        /// </summary>
        public string CategoryName
        {
            get { return categoryName; }
            set
            {
                categoryName = value;
                OnPropertyChanged(nameof(CategoryName));
            }
        }


        private string loadingImage;
        /// <summary>
        /// Placeholder image shown while item images load, taken from settings in Initialize.
        /// </summary>
        public string LoadingImage
        {
            get { return loadingImage; }
            set
            {
                loadingImage = value;
                OnPropertyChanged(nameof(LoadingImage));
            }
        }
        private bool isSearchBarFocused;
        /// <summary>
        /// Set true when the page opens from home or the text box so the user can type at once. It
        /// is set false for carousel entry and for each scroll-triggered page load.
        /// </summary>
        public bool IsSearchBarFocused
        {
            get { return isSearchBarFocused; }
            set
            {
                isSearchBarFocused = value;
                OnPropertyChanged(nameof(IsSearchBarFocused));
            }
        }

        private List<CategoriFilterObj> searchCategoryProperty = new List<CategoriFilterObj>();
        /// <summary>
        /// Department and sub-department pairs collected from search results and handed to the
        /// filter page. One entry is added per result, so the same pair can appear many times.
        /// </summary>
        public List<CategoriFilterObj> SearchCategoryProperty
        {
            get { return searchCategoryProperty; }
            set
            {
                searchCategoryProperty = value;
                OnPropertyChanged(nameof(SearchCategoryProperty));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Bound to a row tap. It receives the tapped ItemsCategoryHomeModel as its parameter.
        /// </summary>
        public ICommand ItemTappedCommand { get; set; }
        public ICommand NavigateBackCommand { get; set; }
        public ICommand CartTappedCommand { get; set; }
        /// <summary>
        /// Wraps the awaited NavigateToFilterPage, so that method's double-tap guard stays set
        /// until navigation finishes.
        /// </summary>
        public ICommand PriceFilterTappedCommand { get; set; }
        public ICommand HomeCommandClicked { get; set; }
        public static bool ViewModelIsSearchBarFocused { get; internal set; }

        #endregion

        /// <summary>
        /// Constructors cannot await, so the suggestion table load is started and left to finish in
        /// the background. Until it completes, fullTrimmedList is null and UpdateList throws into
        /// its catch, which shows no suggestions.
        /// </summary>
        public ItemSearchPageViewModel(
            IApiResponseDeserializer _apiResponseDeserializer,
            IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository,
            IViewModelRepositoryService<SearchRepositoryService> _searchRepository)
        {
            try
            {
                ApiResponseDeserializer = _apiResponseDeserializer;
                CartItemsRepository = _CartItemsRepository;
                SearchRepository = _searchRepository;

                // Not awaited. The suggestion data fills in later while the constructor continues.
                GetListItemsAsync();
                ItemTappedCommand = new Command<ItemsCategoryHomeModel>(PerformItemTapped);
                CartTappedCommand = new Command(PerformCartTapped);
                PriceFilterTappedCommand = new Command(async () => await NavigateToFilterPage());
                HomeCommandClicked = new Command(async () => await NavigateToHome());
                NavigateBackCommand = new Command(PerformGoBack);

                // Created here, before Initialize, so Initialize and SearchItems can add to it
                // right away. OnCanLoadMore is checked before OnLoadMore, so with _lastResultCount
                // at 0 no page is requested until a first response arrives.
                ItemList = new InfiniteScrollCollection<ItemsCategoryHomeModel>
                {
                    OnLoadMore = async () =>
                    {
                        // While a price filter reload is replacing ItemList, infinite scroll
                        // returns an empty page. Without this check a scroll-triggered load could
                        // add items in the middle of the filtered result.
                        if (!_addingFilteredItems)
                        {
                            IsLoadBusy = true;
                            IsSearchBarFocused = false;
                            // load the next page
                            int page = ItemList.Count / Constants.DEFAULT_PAGE_COUNT;
                            // For example, with a page size of 20 and 40 items already loaded, the
                            // page index is 40 / 20 = 2, which asks for the third page.
                            var result =await loadSearchDataAsync(page, Constants.DEFAULT_PAGE_COUNT);
                            IsLoadBusy = false;
                            return result;
                        }
                        else
                        {
                            return new List<ItemsCategoryHomeModel>();
                        }


                    },
                    OnCanLoadMore = () =>
                    {
                        // _lastResultCount holds the server's totalItemCount from the latest
                        // response, so scrolling stops once the loaded count reaches that total.
                        return ItemList.Count < _lastResultCount;
                    }
                };



            }
            catch (Exception exception)
            {
                // Recorded only. If an exception stops the constructor here, the remaining
                // commands or ItemList may be left unassigned.
                TrackError(exception);
            }
        }

        /// <summary>
        /// Expects a SearchNavigationParams. Any other object makes the as-cast return null,
        /// reading Params throws, and the catch leaves the page without search parameters. With
        /// null data only the age and image settings are handled.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Age verification data is kept only while a creation date exists and both time
                // checks still pass. In every other case it is reset.
                if (!string.IsNullOrEmpty(Settings.createDayDetail))
                {
                    // A creation date is present, but either the date check or the time check
                    // fails, so the stored verification is thrown away.
                    if (!TimeService.checkCreateDate() || !TimeService.checkCurrentTime())
                    {
                        Settings.createDayDetail = "";
                        Settings.BirthdayDetail = "";
                        Settings.ageVarificationFlag = false;
                    }
                }
                else
                {
                    Settings.createDayDetail = "";
                    Settings.BirthdayDetail = "";
                    Settings.ageVarificationFlag = false;
                }

                // Chooses the placeholder only when a thumbnail default is configured.
                if (!string.IsNullOrEmpty(Settings.defaultItemThumbnail))
                {
                    LoadingImage = Settings.defaultItemImage;
                }



                if (navigationData != null)
                {
                    SearchNavigationParams navData = navigationData as SearchNavigationParams;
                    // From here on, every search writes into this object.
                    searchParams = navData.Params;

                    // The search text is set before searchParams.freeText is used. The setter runs
                    // SearchItems, which for three or more characters clears ItemList and starts a
                    // search.
                    SearchString = searchParams.freeText.Trim();
                    // Copied for display only.
                    CategoryName = searchParams.categoryName;
                    // Awaited before any page loads so the cart badge and totals are ready when
                    // results appear.
                    await LoadCart();

                    // Carousel navigation loads the first page right away. Home and text-box entry
                    // only focus the search bar and wait for input.
                    if (navData.SearchType == SearchType.CarousalSearch)
                    {
                        IsSearchBarFocused = false;
                        var data = await loadSearchDataAsync(0, Constants.DEFAULT_PAGE_COUNT);
                        // The null-conditional guards against a missing list if the constructor
                        // stopped early. The first page is appended to whatever SearchItems
                        // already placed there.
                        this.ItemList?.AddRange(data);
                    }
                    else // From home page or from textbox
                    {
                        IsSearchBarFocused = true;
                    }

                    // Runs for both entry types, so the loader is hidden even when no search was
                    // sent.
                    IsLoaderVisible = false;
                    IsFooterVisible = false;

                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        #region methods

        /// <summary>
        /// Navigation is started without awaiting; the command returns at once.
        /// </summary>
        private void PerformGoBack(object obj)
        {
            NavigationService.PopAsync(true);
        }

        /// <summary>
        /// Works only on data already held in _totalItemList and sends no request. Each call
        /// replaces ItemList with a new collection or with _totalItemList itself.
        /// </summary>
        private void FilterItemList(string _searchTerm)
        {
            try
            {
                if (!string.IsNullOrEmpty(_searchTerm))
                {
                    // Matching ignores case through ToLower on both sides. An empty term restores
                    // the full _totalItemList.
                    ItemList = new InfiniteScrollCollection<ItemsCategoryHomeModel> (_totalItemList.
                        Where(x => x.ItemName.ToLower().Contains(_searchTerm.ToLower())).ToList());
                }
                else
                {
                    ItemList = _totalItemList;
                }
           

                // The footer doubles as the empty-results message. It is shown only when nothing
                // matches.
                if (ItemList.Count == 0)
                {
                    IsFooterVisible = true;
                }
                else
                {
                    IsFooterVisible = false;
                }

            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Starts at 0, so infinite scroll stays idle until some response sets a total. An empty
        /// result page leaves it unchanged.
        /// </summary>
        int _lastResultCount = 0;
        /// <summary>
        /// Fills searchParams with the page, the age flag and the store or address, sends one
        /// request and maps each SearchResult into an ItemsCategoryHomeModel. It does not add to
        /// ItemList; callers do that. It also appends to SearchCategoryProperty, updates
        /// _lastResultCount and sets the footer and loader. On any failure the returned list is
        /// empty, or partly filled if mapping failed partway.
        /// </summary>
        public async Task<List<ItemsCategoryHomeModel>> loadSearchDataAsync(int pageIndex, int pageSize)
        {
            List<ItemsCategoryHomeModel> itemList = new List<ItemsCategoryHomeModel>();
            try
            {

                //prepare Search model
                searchParams.pageNo = pageIndex;
                // The caller's page size is used as is; every caller here passes
                // DEFAULT_PAGE_COUNT.
                searchParams.pageSize = pageSize;
                //Assign the value for IsAgeVerified flag
                searchParams.IsAgeVerified = (TimeService.checkCreateDate() && TimeService.checkCurrentTime()) ? Settings.ageVarificationFlag : false;

                // Pickup and delivery are exclusive. Exactly one of storeId or deliveryAddressId
                // is filled and the other is sent empty.
                if (Settings.pickupFlag)
                {
                    searchParams.deliveryAddressId = "";
                    searchParams.storeId = Settings.outletIdFlag;
                }
                else
                {
                    searchParams.deliveryAddressId = Settings.deliveryAddressIdFlag;
                    searchParams.storeId = "";
                }

                // The device type here is the runtime platform string, while the price filter
                // request sends Constants.DEVICE_TYPE.
                SearchRequestModel searchRequestModel = new SearchRequestModel()
                {
                    type = Constants.SEARCH_PRODUCTS,
                    parameters = searchParams,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Device.RuntimePlatform,
                    AppInfo = AppInfo.Version.ToString()
                };

                // A loading dialog covers the page for the request. Every path below hides it
                // again.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, maskType: Constants.DEFAULT_MASK_TYPE);

                var di = JsonConvert.SerializeObject(searchRequestModel);

                // ApiManager builds and sends the HTTP call; only the status and body are read
                // here.
                HttpResponseMessage response = await ApiManager.SearchItems(searchRequestModel);
  
                if (response.IsSuccessStatusCode)
                {
                    SearchResponse searchResponse = await ApiResponseDeserializer.GetResponseDeserialized<SearchResponse>(response);

                    // The loading dialog is hidden on every path: after a successful deserialize,
                    // on a non-success status, and in the catch.
                    DialogService.HideLoading();
                    // isSuccess is the server's own flag. It can be false even when the HTTP
                    // status is a success, and that case raises an alert.
                    if (searchResponse.isSuccess)
                    {
                        foreach (SearchResult res in searchResponse.result)
                        {
                            ItemsCategoryHomeModel item = new ItemsCategoryHomeModel();
                            item.ItemId = res.id;
                            // A unit other than "NO" is joined to the base quantity, so baseQty
                            // 500 with unit "g" gives "500g". "NO" uses the server's display text
                            // as is. A null unitMeasure throws here and the whole page goes to the
                            // catch.
                            if (!(res.unitMeasure.Equals("NO")))
                            {
                                item.ItemWeight = res.baseQty.ToString() + res.unitMeasure;
                            }
                            else
                            {
                                item.ItemWeight = res.baseQtyForDisplay;
                            }
                            item.ItemImage = res.thumbnail;
                            item.ItemName = res.name;
                            // The price is formatted with N2 in the current culture and prefixed
                            // with the currency and a space; 1234.5 shows as "1,234.50" under a
                            // comma-grouping culture.
                            item.ItemPrice = Settings.DefaultCurrency + " " + res.pricePerUnit.ToString("N2");
                            item.ItemDescription = res.description;
                            item.ItemImages = res.image;
                            item.ItemUnitValidation = res.maxPerOrder;
                            item.ItemDiscountedPrice = "";
                            item.ItemId = res.id;
                            item.ItemSlab = res.slab;
                            item.ItemUnitMesure = res.unitMeasure;
                            item.totalItemCount = res.totalItemCount;
                            item.AvailableStock = res.availableStock;
                            // An item counts as available only with a stock above zero, so zero or
                            // negative stock both mark it unavailable.
                            item.IsItemAvailable = res.availableStock > 0;
                            item.ItemMinPerOrder = res.minPerOrder;
                            item.BaseQty = res.baseQty;
                            item.BaseQtyForDisplay = res.baseQtyForDisplay;
                            // Each result carries the overall match count. The last one read sets
                            // the total that OnCanLoadMore compares against, and an empty page
                            // leaves the previous total in place.
                            _lastResultCount = res.totalItemCount;
                            // The liquor fields are passed through for the item detail page and
                            // are not checked here.
                            item.IsLiquorAvailable = res.isLiquorAvailable;
                            item.LiquorType = res.liquorType;
                            item.itmUnit = res.itmUnit;

                            //keep departments & subdepartments
                            item.departmentId = res.departmentId;
                            item.subDepartmentId = res.subDepartmentId;
                            // Every result adds a department entry, duplicates included.
                            // SearchItems clears this list before each new term so that earlier
                            // departments are not offered.
                            SearchCategoryProperty.Add(new CategoriFilterObj()
                            {
                                departmentId=res.departmentId,
                                departmentName=res.departmentName,
                                subDepartmentId=res.subDepartmentId,
                                subDepartmentName=res.subDepartmentName
                            });

                            //Promotion section
                            if (res.promotions.Count > 0)
                            {
                                // Only the first promotion in the list is used. Any further ones
                                // in the response are ignored.
                                item.PromotionLable = res.promotions[0].promotionLable;
                                item.DiscountType = res.promotions[0].discountType;
                                // An empty promotion price stays empty instead of becoming a bare
                                // currency prefix.
                                item.PromotionPrice = string.IsNullOrEmpty(res.promotions[0].promotionPrice) ? "" : Settings.DefaultCurrency + " " + res.promotions[0].promotionPrice;
                                item.SavePrice = res.promotions[0].savePrice;
                                item.Currency = res.promotions[0].currency;
                                // The percentage is floored for display, so "12.9" becomes "12".
                                // double.Parse uses the current culture, so a value written with a
                                // different decimal separator throws and lands in the catch.
                                item.PromotionPercentage = string.IsNullOrEmpty(res.promotions[0].promotionPercentage) ? "0" : Math.Floor(double.Parse(res.promotions[0].promotionPercentage)).ToString();
                                item.IsPromotionApplicable = res.promotions[0].isPromotionApplicable;
                                item.PromotionId = res.promotions[0].promotionId;
                                item.PromotionCode = res.promotions[0].promotionCode;
                                item.PromotionName = res.promotions[0].promotionName;
                                item.MaxPromoQnty = res.promotions[0].maxPromoQnty;
                                item.MinPromoQnty = res.promotions[0].minPromoQnty;
                                // Percent promotions show only the percentage label. Other
                                // applicable discount types add a "Save" amount and leave the
                                // label empty.
                                if (item.IsPromotionApplicable && !string.IsNullOrEmpty(item.DiscountType))
                                {
                                    if (item.DiscountType == "%")
                                    {
                                        // For example, a PromotionPercentage of "12" gives the
                                        // label "12% ", and the message puts the promotion price
                                        // before the regular ItemPrice.
                                        item.PromotionMessage = "Now " + item.PromotionPrice + ", Was " + item.ItemPrice;
                                        item.ItemDiscountLbl = item.PromotionPercentage + "% ";

                                    }
                                    else
                                    {
                                        // A non-percent discount also names the saving, built from
                                        // the currency and the server's savePrice text.
                                        item.PromotionMessage = "Now " + item.PromotionPrice + ", Was " + item.ItemPrice + ", Save " + Settings.DefaultCurrency + " " + item.SavePrice;
                                        item.ItemDiscountLbl = "";
                                    }
                                }
                                else
                                {
                                    item.PromotionMessage = res.promotions[0].promotionMessage;
                                    // If promotionMessage is empty the label stays empty.
                                    // Otherwise the label is the message, a newline, and
                                    // PromotionMessage again, which was set to the same text on
                                    // the line above.
                                    item.ItemDiscountLbl = string.IsNullOrEmpty(res.promotions[0].promotionMessage) ? "" : res.promotions[0].promotionMessage + "\n" + item.PromotionMessage;
                                }
                            }



                            itemList.Add(item);
                        }


                        // The footer reflects only this page. A later page that returns nothing
                        // shows the empty indicator even though earlier items remain in ItemList.
                        if (itemList.Count > 0)
                        {
                            IsFooterVisible = false;
                            IsLoaderVisible = false;
                        }
                        else
                        {
                            IsFooterVisible = true;
                            IsLoaderVisible = false;
                        }
                    }
                    else
                    {
                        // The dialog was already hidden above, so the alert is shown on an
                        // unmasked page. The returned list stays empty.
                        await DialogService.ShowAlertAsync(searchResponse.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    // A failed HTTP status is treated like an empty result: the footer shows and
                    // no alert appears.
                    IsFooterVisible = true;
                    IsLoaderVisible = false;
                    DialogService.HideLoading();
                }
            }

            catch (Exception exception)
            {
                TrackError(exception);
                DialogService.HideLoading();
            }

            // Returns an empty list on any failure, so callers can always AddRange without a null
            // check.
            return itemList;

        }

        /// <summary>
        /// Unlike loadSearchDataAsync, this clears ItemList and adds results into it directly,
        /// keeping the same collection and its paging handlers. It always asks for the first page
        /// and sends the stored price range and category ids as one Price filter.
        /// </summary>
        public async Task LoadSearchDataByPriceRangeAsync()
        {
            // This flag blocks OnLoadMore while the filtered list is rebuilt. It is cleared in
            // finally, so a failed request still lets scrolling resume.
            _addingFilteredItems = true;
            try
            {
                //prepare Search model
                searchParams.pageNo = 0;
                // The filtered search asks for the first page in DEFAULT_PAGE_COUNT, the size
                // OnLoadMore works out later pages with from ItemList.Count.
                searchParams.pageSize = Constants.DEFAULT_PAGE_COUNT;

                if (Settings.pickupFlag)
                {
                    searchParams.deliveryAddressId = "";
                    searchParams.storeId = Settings.outletIdFlag;
                }
                else
                {
                    searchParams.deliveryAddressId = Settings.deliveryAddressIdFlag;
                    searchParams.storeId = "";
                }
                // The filter list is replaced with a single entry. SearchItems later sets it back
                // to null, so a plain text search runs without it.
                searchParams.itemFilterTypes = new List<SearchRequestFilterTypesModel>()
                {
                    new SearchRequestFilterTypesModel()
                    {
                        filterType = "Price",
                        attribute1 = MinValue.ToString(),
                        attribute2 = MaxValue.ToString(),
                        attribute3 =DepartmetCategoryID,
                        attribute4 =DepartmetSubCategoryID,
                        attribute5 = ""           
                    }
                };
                // Reads the backing field, which starts as "", so an unset search text sends an
                // empty free-text query.
                searchParams.freeText = _searchString.Trim();
                // Any item id restriction left in the shared params is cleared so only text and
                // filter narrow the results.
                searchParams.itemIds = new List<string>();

                SearchRequestModel searchRequestModel = new SearchRequestModel()
                {
                    type = Constants.SEARCH_PRODUCTS,
                    parameters = searchParams,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE,
                    AppInfo = AppInfo.Version.ToString()
                };

                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, maskType: Constants.DEFAULT_MASK_TYPE);

                var stirg = JsonConvert.SerializeObject(searchRequestModel);
                // The same endpoint as plain search; only the filter types in parameters differ.
                HttpResponseMessage response = await ApiManager.SearchItems(searchRequestModel);
                if (response.IsSuccessStatusCode)
                {
                    SearchResponse searchResponse = await ApiResponseDeserializer.GetResponseDeserialized<SearchResponse>(response);

                    DialogService.HideLoading();
                    if (searchResponse.isSuccess)
                    {
                        // The list is cleared only after the server reports success. On a failed
                        // response or an exception, the previous results stay on screen.
                        ItemList.Clear();
                        foreach (SearchResult res in searchResponse.result)
                        {
                            ItemsCategoryHomeModel item = new ItemsCategoryHomeModel();
                            item.ItemId = res.id;
                            if (!(res.unitMeasure.Equals("NO")))
                            {
                                item.ItemWeight = res.baseQty.ToString() + res.unitMeasure;
                            }
                            else
                            {
                                item.ItemWeight = res.baseQtyForDisplay;
                            }
                            item.ItemImage = res.thumbnail;
                            item.ItemName = res.name;
                            item.ItemPrice = Settings.DefaultCurrency + " " + res.pricePerUnit.ToString("N2");
                            item.ItemDescription = res.description;
                            item.ItemImages = res.image;
                            item.ItemUnitValidation = res.maxPerOrder;
                            item.ItemDiscountedPrice = "";
                            item.ItemId = res.id;
                            item.ItemSlab = res.slab;
                            item.ItemUnitMesure = res.unitMeasure;
                            item.totalItemCount = res.totalItemCount;
                            // Updated for each result as in loadSearchDataAsync, so scrolling
                            // after a filtered load keeps paging up to the filtered total.
                            _lastResultCount = res.totalItemCount;
                            item.AvailableStock = res.availableStock;
                            item.IsItemAvailable = res.availableStock > 0;
                            item.BaseQty = res.baseQty;
                            item.BaseQtyForDisplay = res.baseQtyForDisplay;
                            item.ItemMinPerOrder = res.minPerOrder;
                            item.IsLiquorAvailable = res.isLiquorAvailable;
                            item.LiquorType = res.liquorType;
                            item.itmUnit = res.itmUnit;

                            //keep departments & subdepartments
                            item.departmentId = res.departmentId;
                            item.subDepartmentId = res.subDepartmentId;
                            // Department filter options are collected only for an empty free-text
                            // search. A text search keeps the options gathered by its own earlier
                            // load.
                            if (string.IsNullOrEmpty(_searchString)){
                                // Uses the same pair shape as loadSearchDataAsync, so the filter
                                // page sees one kind of entry from either source.
                                SearchCategoryProperty.Add(new CategoriFilterObj()
                                {
                                    departmentId = res.departmentId,
                                    departmentName = res.departmentName,
                                    subDepartmentId = res.subDepartmentId,
                                    subDepartmentName = res.subDepartmentName
                                });
                            }

                            //Promotion section
                            if (res.promotions.Count > 0)
                            {
                                item.PromotionLable = res.promotions[0].promotionLable;
                                item.DiscountType = res.promotions[0].discountType;
                                item.PromotionPrice = string.IsNullOrEmpty(res.promotions[0].promotionPrice) ? "" : Settings.DefaultCurrency + " " + res.promotions[0].promotionPrice;
                                item.SavePrice = res.promotions[0].savePrice;
                                item.Currency = res.promotions[0].currency;
                                item.PromotionPercentage = string.IsNullOrEmpty(res.promotions[0].promotionPercentage) ? "0" : Math.Floor(double.Parse(res.promotions[0].promotionPercentage)).ToString();
                                item.IsPromotionApplicable = res.promotions[0].isPromotionApplicable;
                                item.PromotionId = res.promotions[0].promotionId;
                                item.PromotionCode = res.promotions[0].promotionCode;
                                item.PromotionName = res.promotions[0].promotionName;
                                item.MaxPromoQnty = res.promotions[0].maxPromoQnty;
                                item.MinPromoQnty = res.promotions[0].minPromoQnty;
                                if (item.IsPromotionApplicable && !string.IsNullOrEmpty(item.DiscountType))
                                {
                                    if (item.DiscountType == "%")
                                    {
                                        item.PromotionMessage = "Now " + item.PromotionPrice + ", Was " + item.ItemPrice;
                                        item.ItemDiscountLbl = item.PromotionPercentage + "% ";

                                    }
                                    else
                                    {
                                        item.PromotionMessage = "Now " + item.PromotionPrice + ", Was " + item.ItemPrice + ", Save " + Settings.DefaultCurrency + " " + item.SavePrice;
                                        item.ItemDiscountLbl = "";
                                    }
                                }
                                else
                                {
                                    item.PromotionMessage = res.promotions[0].promotionMessage;
                                    // Same construction as in loadSearchDataAsync: a non-empty
                                    // message appears twice, separated by a newline.
                                    item.ItemDiscountLbl = string.IsNullOrEmpty(res.promotions[0].promotionMessage) ? "" : res.promotions[0].promotionMessage + "\n" + item.PromotionMessage;
                                }
                            }

                            // Each Add raises a collection change, so rows appear one by one as
                            // they are mapped.
                            ItemList.Add(item);
                        }

                        // Since the list was cleared first, this count is exactly the number of
                        // filtered results.
                        if (ItemList.Count > 0)
                        {
                            IsFooterVisible = false;
                            IsLoaderVisible = false;
                        }
                        else
                        {
                            IsFooterVisible = true;
                            IsLoaderVisible = false;
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(searchResponse.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    // The previous results were not cleared on this path, so the empty indicator
                    // can show above old rows.
                    IsFooterVisible = true;
                    IsLoaderVisible = false;
                    DialogService.HideLoading();

                }
            }

            catch (Exception exception)
            {
                TrackError(exception);
                DialogService.HideLoading();
            }
            finally
            {
                // Runs on success, failure and exceptions alike, so OnLoadMore always resumes
                // afterwards.
                _addingFilteredItems = false;
            }

        }

        /// <summary>
        /// Rebuilds CartItems from every stored row, then recomputes discounts and amounts. A cast
        /// failure or a percentage that will not parse sends it to the catch and the totals are not
        /// updated.
        /// </summary>
        public async Task LoadCart()
        {
            try
            {
                // The repository result is cast to List; any other concrete type throws and ends
                // in the catch.
                List<CartItemsTable> list = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
                // Cleared before refilling so repeated calls, one per page appearance, don't
                // duplicate rows.
                CartItems.Clear();
                foreach (CartItemsTable res in list)
                {
                    // The display quantity comes from WeightCalService using minimum per order,
                    // slab quantity and stored quantity. A metric of "NO" shows " Item(s)", and
                    // any other unit shows with a leading space, such as " kg".
                    CartItems.Add(new ShoppingCartModel()
                    {
                        ItemCode = res.ITEM_ID,
                        ItemName = res.ITEM_NAME,
                        ItemQty = res.CART_ITEM_QTY,
                        ItemPrice = res.CART_ITEM_PRICE,
                        ItemDiscountedPrice = res.CART_ITEM_DISCOUNTED_PRICE,
                        ItemDiscountLbl = res.CART_ITEM_DISCOUNTLBL,
                        ItemWeight = res.CART_ITEM_WEIGHT,
                        ItemUnitValidation = res.CART_ITEM_UNIT_VALIDATION,
                        ItemDisplayQty = WeightCalService.WeightCalculation(res.ITEM_MIN_PER_ORDER, res.CART_ITEM_SLAB_QTY, res.CART_ITEM_QTY),
                        ItemDisplayQtyMetrix = res.CART_ITEM_QTY_METRIX == "NO" ? " Item(s)" : " " + res.CART_ITEM_QTY_METRIX,
                        ItemSlabQty = res.CART_ITEM_SLAB_QTY,
                        PromotionLable = res.CART_ITEM_PROMO_LABEL,
                        DiscountType = res.CART_ITEM_PROMO_DISCOUNT_TYPE,
                        PromotionPrice = res.CART_ITEM_PROMO_PRICE,
                        Currency = res.CART_ITEM_PROMO_CURRENCY,
                        SavePrice = res.CART_ITEM_PROMO_SAVE_PRICE,
                        PromotionPercentage = string.IsNullOrEmpty(res.CART_ITEM_PROMO_PERCENTAGE) ? "0" : Math.Floor(double.Parse(res.CART_ITEM_PROMO_PERCENTAGE)).ToString(),
                        IsPromotionApplicable = res.CART_ITEM_PROMO_ISPROMO_APPLICABLE,
                        PromotionId = res.CART_ITEM_PROMO_ID,
                        PromotionCode = res.CART_ITEM_PROMO_CODE,
                        PromotionName = res.CART_ITEM_PROMO_NAME,
                        MaxPromoQnty = res.CART_ITEM_PROMO_MAX_QNTY,
                        MinPromoQnty = res.CART_ITEM_PROMO_MIN_QNTY,
                        ItemAvailableStock = res.CART_ITEM_AVAILABLE_STOCK,
                        ItemMinPerOrder = res.ITEM_MIN_PER_ORDER,
                        BaseQty = res.ITEM_BASE_QTY,
                        IsLiquorAvailable = res.ISLIQUOR_AVAILABLE,
                        LiquorType = res.LIQUOR_TYPE,
                        ItmUnit = res.ITEM_SIZE

                    });
                }

                // Both branches recompute discounts and amounts so that the totals reset when the
                // cart becomes empty.
                if (list != null && list.Count > 0)
                {
                    // The count is the number of distinct rows, so two units of one item still
                    // count as 1.
                    CartCount = list.Count.ToString();
                    // Awaited first because CalculateAmount subtracts the DiscountTotal that this
                    // call sets.
                    await CalculationAsync();
                    CalculateAmount();
                    IsCartCountVisible = true;
                }
                else
                {
                    await CalculationAsync();
                    CalculateAmount();
                    // The badge is hidden, but CartCount keeps its last text.
                    IsCartCountVisible = false;

                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }
        /// <summary>
        /// Reads two filtered cart lists and lets PromotionService price each one. All three totals
        /// are written only after both calculations succeed, so a failure leaves all three at their
        /// previous values.
        /// </summary>
        public async Task CalculationAsync()
        {
            try
            {
                // Each promotion family is summed from its own filtered cart rows, and the two
                // results are added into DiscountTotal.
                List<CartItemsTable> keelsDealsList = (List<CartItemsTable>)await CartItemsRepository.GetCuztormizeList("Rentenor Deals");
                // The discount for the first family comes from its own rule in PromotionService.
                double KeelsDealsDicount = PromotionService.CalculateRentenorDealsPromotions(keelsDealsList);

                List<CartItemsTable> nexusDealsList = (List<CartItemsTable>)await CartItemsRepository.GetCuztormizeList("Nexus Deals");
                double nexusDealsDiscount = PromotionService.CalculateNexusTotalPromotions(nexusDealsList);

                // For example, 150 from the first family and 30 from the second give a
                // DiscountTotal of 180.
                double TotalDiscount = KeelsDealsDicount + nexusDealsDiscount;

                KeelsDiscountTotal = KeelsDealsDicount;
                NexusDiscountTotal = nexusDealsDiscount;
                DiscountTotal = TotalDiscount;
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }
        /// <summary>
        /// Depends on CartItems and DiscountTotal already being current, which LoadCart arranges by
        /// calling it after CalculationAsync.
        /// </summary>
        private void CalculateAmount()
        {
            try
            {
                // An empty cart sets only Total to zero. DeliveryCharge and SubTotal keep their
                // last values.
                if (CartItems.Count() > 0)
                {

                    // Pickup orders carry no delivery charge. Any other option uses the stored
                    // charge.
                    if (Settings.deliveryOptionFlag.Equals("Pickup"))
                    {
                        // Pickup is recognised by an exact, case-sensitive match on the stored
                        // option text.
                        DeliveryCharge = 0.00;
                    }
                    else
                    {
                        DeliveryCharge = Settings.deliveryCharge;
                    }
                    // Trace: a subtotal of 1000.456 is read back as 1000.46 and a discount of
                    // 50.004 as 50.00; with delivery 150 the total is 1000.46 + 150 - 50.00 =
                    // 1100.46.
                    SubTotal = CartItems.Sum(x => x.ItemTotal);
                    // Subtotal and discount are rounded to two decimals through their "N" string
                    // form before the sum. For example, 1234.567 becomes "1,234.57", and parsing
                    // that string again depends on the current culture's group separator.
                    Total = double.Parse(string.Format(@"{0:N}", SubTotal)) + DeliveryCharge - double.Parse(string.Format(@"{0:N}", DiscountTotal));

                }
                else
                {
                    Total = 0.00;
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Builds the suggestion list from local data only and sends no request. The keyword's
        /// length is checked after trimming, but the untrimmed keyword is what gets matched and
        /// stored.
        /// </summary>
        public async Task UpdateList(string _keyWord)
        {
            try
            {
                // Suggestions start at three characters. Shorter input clears the list.
                if (_keyWord.Trim().Length >= 3)
                {
                    // Stored before matching, so SearchCompleted can commit it even when no
                    // suggestion matches.
                    _searchItem = _keyWord;
                    // Suggestions come from the local search table. Names are stored trimmed and
                    // lower-cased, so the keyword is lowered to match.
                    var woo = (from m in fullTrimmedList
                               join n in fullItemsList on m.ItemCode equals n.ItemCode
                               where (m.ItemName.Contains(_keyWord.ToLower())) && (m.ItemCode == n.ItemCode)
                               select new { m.ItemName }).ToList();
                    // With more than five matches, names that start with the keyword come first
                    // and the list is capped at five.
                    if (woo.Count > 5)
                    {
                        // Prefix matches are taken from the contains-matches, so they are always a
                        // subset of woo and keep its ItemCode order.
                        var woocat = (from m in woo
                                      where m.ItemName.StartsWith(_keyWord.ToLower())
                                      select new { m.ItemName }).ToList();

                        // More than five prefix matches: the first five by ItemCode win and plain
                        // contains-matches are dropped.
                        if (woocat.Count > 5)
                        {
                            ItemListView = (((from m in woocat select m.ItemName)).ToList()).Take(5).ToList<string>();
                        }
                        else if (woocat.Count < 5 && woocat.Count > 0)
                        {
                            // One to four prefix matches come first, followed by all
                            // contains-matches, then the list is cut to five. For example, 2
                            // prefix matches among 8 matches give those 2, then the first 3
                            // entries of woo.
                            var ege = woocat.Concat(woo);
                            ItemListView = ((from m in ege select m.ItemName).ToList()).Take(5).ToList<string>();
                        }
                        else
                        {
                            // Reached with no prefix match or exactly five; both cases take the
                            // first five contains-matches by ItemCode.
                            ItemListView = (((from m in woo select m.ItemName)).ToList()).Take(5).ToList<string>();
                        }
                    }
                    else
                    {
                        // Five or fewer matches are shown in full, in ItemCode order.
                        ItemListView = ((from m in woo select m.ItemName)).ToList();
                    }
                }
                else
                {
                    // Clearing here removes stale suggestions as soon as the text drops under
                    // three characters.
                    ItemListView = new List<string>();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Loads the whole local search table once and prepares the normalised copy that UpdateList
        /// searches. It runs in the background from the constructor, and failures leave both lists
        /// null.
        /// </summary>
        private async Task GetListItemsAsync()
        {
            try
            {
                // The repository's filter argument is passed as is; what it selects is decided in
                // the repository.
                var listItems = await SearchRepository.GetCuztormizeList("");
                fullItemsList = (List<SearchTable>)listItems;

                // Rows without an ItemCode are dropped. ItemName must not be null, since Trim on
                // null throws and the whole load falls into the catch.
                List<TypeConverter> convertState1 = (from a in fullItemsList
                                                     where a.ItemCode != null
                                                     select new TypeConverter
                                                     {
                                                         ItemCode = a.ItemCode,
                                                         ItemName = a.ItemName.Trim().ToLower()
                                                     }).ToList<TypeConverter>();
                // Sorting by ItemCode uses string ordering, so "10" comes before "9". That order
                // drives which suggestions appear first in UpdateList.
                fullTrimmedList = ((from a in convertState1.OrderBy(a => a.ItemCode)
                                    select new TypeConverter
                                    {
                                        ItemCode = a.ItemCode,
                                        ItemName = a.ItemName.Trim().ToLower()
                                    }).ToList());
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Commits the last suggestion keyword. The setter starts the search when the text
        /// changes; the same text pressed again is searched here, so each press searches once.
        /// </summary>
        public async void SearchCompleted()
        {
            try
            {
                // A different keyword goes through the setter, which starts the search itself;
                // calling SearchItems here as well would send the request twice.
                if (SearchString != _searchItem)
                {
                    SearchString = _searchItem;
                }
                else
                {
                    // The search runs again with unchanged text, which re-fetches the first page.
                    await SearchItems();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Clears results and collected departments, drops leftover filters, sets free text from
        /// SearchString and loads page 0. Text shorter than three characters after trimming does
        /// nothing at all.
        /// </summary>
        private async Task SearchItems()
        {
            try
            {
                // Searches start at three characters. Shorter text leaves the current results as
                // they are.
                if (this.SearchString.Trim().Length >= 3)
                {                    
                    // Cleared before the request so old rows vanish even if the search then fails.
                    ItemList.Clear();
                    //deleting the list before search so it wont show up the remains
                    if(SearchCategoryProperty.Count > 0)
                    {
                        SearchCategoryProperty.Clear();
                    }
                    // A new text search drops any price or category filter left from the last
                    // filter search.
                    if (searchParams.itemFilterTypes !=null)
                    {
                        // Stops a price or category filter from a previous filtered load from
                        // narrowing this text search.
                        searchParams.itemFilterTypes = null;
                    }
                       searchParams.freeText = this.SearchString.Trim();
                    // Page index is derived from ItemList.Count, but the list was cleared just
                    // above, so a new search always asks for page 0.
                    int page = ItemList.Count / Constants.DEFAULT_PAGE_COUNT;
                    var itemData = await loadSearchDataAsync(page, Constants.DEFAULT_PAGE_COUNT);
                    // Results are appended to the list cleared above. If another load finishes in
                    // between, its rows stay in front.
                    this.ItemList?.AddRange(itemData);
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// async void because it is a command handler. Its catch is the only thing that keeps a
        /// navigation failure from reaching the dispatcher unhandled.
        /// </summary>
        private async void PerformItemTapped(ItemsCategoryHomeModel obj)
        {
            try
            {
                ItemsCategoryHomeModel _itemsCategoryHomeModel = new ItemsCategoryHomeModel();

                _itemsCategoryHomeModel = obj;
                // The tapped model itself is passed on, not a copy, so resetting the quantity also
                // changes the row shown in this list.
                _itemsCategoryHomeModel.ItemQty = 0.00;
                // The detail view model receives the tapped model object itself.
                await NavigationService.NavigateToAsync<ItemsDetailViewModel>(_itemsCategoryHomeModel);
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Guards PerformCartTapped against stacking cart pages on fast repeated taps.
        /// </summary>
        bool wasPressedCart = false;
        /// <summary>
        /// Guards NavigateToFilterPage against opening the filter page twice.
        /// </summary>
        bool wasPressedFilterPage = false;
        /// <summary>
        /// True only while LoadSearchDataByPriceRangeAsync runs; OnLoadMore checks it and returns
        /// an empty page.
        /// </summary>
        bool _addingFilteredItems = false;
        /// <summary>
        /// Static, so the request set by the filter page's callback is seen by whichever instance
        /// next calls AppearingCurrentPage.
        /// </summary>
        static bool IsFilterItemsByPrice = false;
        /// <summary>
        /// The flag ignores repeated taps while navigation is still running. It is cleared in
        /// finally so a failure doesn't lock the button.
        /// </summary>
        private async void PerformCartTapped(object obj)
        {
            if (wasPressedCart)
                return;

            wasPressedCart = true;
            try
            {
                await NavigationService.NavigateToAsync<ShoppingCartViewModel>();
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
            finally
            {
                wasPressedCart = false;
            }
        }

        /// <summary>
        /// Passes the current range and the collected department list to the filter page together
        /// with a callback. The filter itself runs later, from AppearingCurrentPage.
        /// </summary>
        private async Task NavigateToFilterPage()
        {
            if (wasPressedFilterPage)
                return;

            wasPressedFilterPage = true;
            try
            {
                // The filter page calls GetFilterValues as its callback. The results are applied
                // when this page appears again.
                FilterNavigationParameters filterNavigationParameters = new FilterNavigationParameters(GetFilterValues);
                filterNavigationParameters.MinValue = MinValue;
                filterNavigationParameters.MaxValue = MaxValue;
                // The list object itself is handed over, so changes the filter page makes to it
                // also appear here.
                filterNavigationParameters.SearchCategoryProperty = SearchCategoryProperty;

                await NavigationService.NavigateToAsync<PriceFilterPageViewModel>(filterNavigationParameters);

            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared once navigation completes, so the button can open the filter page again
                // after returning.
                wasPressedFilterPage = false;
            }
        }

        /// <summary>
        /// When the page comes back from the filter page with values set, a filtered search runs
        /// instead of only reloading the cart. The flag is static, so it is shared across instances
        /// and cleared after one use.
        /// </summary>
        internal async Task AppearingCurrentPage(object obj)
        {
            if (!IsFilterItemsByPrice)
            {
                // A normal return only refreshes the cart so the badge and totals match changes
                // made elsewhere.
                await LoadCart();

            }
            else
            {
                await LoadSearchDataByPriceRangeAsync();
                // Cleared only after the load finishes, so the next appearance without new filter
                // values just reloads the cart.
                IsFilterItemsByPrice = false;

            }
        }

        /// <summary>
        /// Only stores the chosen values and raises the flag. The request itself is sent in
        /// AppearingCurrentPage.
        /// </summary>
        public void GetFilterValues(double minValue, double maxValue, SelectedCategory _selectedCategory)
        {
            // A null category throws after the price range has already been stored, so the flag is
            // never raised and the filter isn't applied on return.
            try
            {
                MinValue = minValue;
                MaxValue = maxValue;
                DepartmetCategoryID = _selectedCategory.SelectedCategoryId;
                DepartmetSubCategoryID = _selectedCategory.SelectedSubCategoryId;
                IsFilterItemsByPrice = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The result of the navigation service is awaited, so PriceFilterTappedCommand-style
        /// double taps are not guarded here.
        /// </summary>
        private async Task NavigateToHome()
        {
            await NavigationService.NavigateToHomePage();
        }
        #endregion
        /// <summary>
        /// Holds the code and a normalised name for suggestion matching. The names are stored
        /// trimmed and lower-cased, so any lookup must lower its keyword too.
        /// </summary>
        class TypeConverter
        {
            public string ItemCode
            {
                get; set;
            }
            public string ItemName
            {
                get; set;
            }
        }
    }


}
