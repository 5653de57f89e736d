/*
 * Backs a page that lists the items of one brand or one campaign group, fetched from the server a
 * page at a time, and lets the user add or remove them from a locally stored shopping cart.
 * Initialize reads the navigation parameters and loads the cart. It then fetches the first page
 * and stamps each item with its cart quantity; later pages come through the infinite-scroll
 * collection's OnLoadMore callback. The add and remove commands change an item's ItemQty, then
 * AddToCartExecute writes or deletes the cart row and calls LoadCartItems, which rebuilds
 * CartItems, recomputes discounts and totals and re-syncs the listed items. The isCartInitiated
 * flag, set after the first cart load in Initialize, gates that re-sync and the reload done when
 * the page reappears.
 */
using NorteZa.HomeModule.ItemListPage.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.HomeModule.BrandsPage.Model;
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.HomeModule.ItemDetailPage.Model;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Helpers.Settings;
using Xamarin.Essentials;
using NorteZa.Services.DialogServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.ShopingCart.Model;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup;
using NorteZa.Services.DBServices.DataBaseTables;
using Newtonsoft.Json;
using NorteZa.Utills;
using static NorteZa.Utills.Common;
using static NorteZa.Utills.Constants;

namespace NorteZa.HomeModule.BrandsPage.ViewModel
{
    public class BrandsPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns the HTTP responses from ApiManager into typed response models in loadItemsAsync.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Local cart store; every cart read and write in this class goes through it, and
        /// LoadCartItems mirrors its rows into CartItems.
        /// </summary>
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;

        /// <summary>
        /// Rows shown in the list. The paging callbacks are attached in the constructor, so a
        /// collection assigned through this setter has to carry its own OnLoadMore and
        /// OnCanLoadMore.
        /// </summary>
        public InfiniteScrollCollection<ItemsCategoryHomeModel> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Set to true only while OnLoadMore fetches a further page; the first page loaded in
        /// Initialize does not touch it.
        /// </summary>
        public bool IsLoadBusy
        {
            get
            {
                return _isLoadBusy;
            }
            set
            {
                _isLoadBusy = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Total number of matching items as reported by the server, overwritten from each item
        /// received. OnCanLoadMore stops paging once Items.Count reaches it, and while it is still
        /// 0 no further page is requested.
        /// </summary>
        public int totalItemCount
        {
            get
            {
                return _totalItemCount;
            }
            set
            {
                _totalItemCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// In-memory copy of the cart rows, rebuilt by LoadCartItems; CalculateAmount and
        /// UpdateItemListWithAlradyAddedQty read this copy instead of the repository.
        /// </summary>
        public ObservableCollection<ShoppingCartModel> CartItems
        {
            get
            {
                return cartItems;
            }
            set
            {
                cartItems = value;
                OnPropertyChanged(nameof(CartItems));
            }
        }
        public string LoadingImage
        {
            get
            { return loadingImage; }
            set
            {
                loadingImage = value;
                OnPropertyChanged(nameof(LoadingImage));
            }
        }

        public string Title
        {
            get
            { return title; }
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Number of distinct cart rows, not the sum of their quantities; LoadCartItems uses it to
        /// decide IsCartCountVisible.
        /// </summary>
        public int CartItemCount
        {
            get { return cartItemCount; }
            set
            {
                cartItemCount = value;
                OnPropertyChanged(nameof(CartItemCount));
            }
        }

        /// <summary>
        /// Discount computed from the cart rows fetched under the "Rentenor Deals" name, set by
        /// CalculationAsync.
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

        /// <summary>
        /// Discount computed from the cart rows fetched under the "Nexus Deals" name, set by
        /// CalculationAsync.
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

        /// <summary>
        /// Sum of the two promotion discounts. CalculateAmount subtracts it from the subtotal, so
        /// CalculationAsync has to set it before CalculateAmount runs.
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

        public bool IsCartCountVisible
        {
            get
            {
                return isCartCountVisible;
            }
            set
            {
                isCartCountVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Zero for pickup orders or when the only cart row is the item whose code equals
        /// Settings.NexusItemId; otherwise Settings.deliveryCharge.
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

        /// <summary>
        /// Sum of ItemTotal over CartItems, set by CalculateAmount only when the cart is not empty.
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

        public double Total
        {
            get { return total; }
            set
            {
                total = value;
                OnPropertyChanged(nameof(Total));
            }
        }

        /// <summary>
        /// Button caption, switched by LoadCartItems between "ADD TO CART" for an empty cart and
        /// "UPDATE CART" otherwise.
        /// </summary>
        public string AddToCartBtn
        {
            get { return addToCartBtn; }
            set
            {
                addToCartBtn = value;
                OnPropertyChanged(nameof(AddToCartBtn));
            }
        }

        public string ImageUrl
        {
            get
            { return imageUrl; }
            set
            {
                imageUrl = value;
                OnPropertyChanged(nameof(ImageUrl));
            }
        }

        /// <summary>
        /// Number of cart rows AddToCartExecute counted before writing the current item.
        /// </summary>
        public int previousCartItemCount { get; set; }
        /// <summary>
        /// Set by Initialize. loadItemsAsync reads the brand or campaign group id and the request
        /// type from it, so it must be set before any item page is requested.
        /// </summary>
        public BrandsPageNavigation NavigationParams { get; set; }
        public ICommand AddItemCommand { get; set; }
        public ICommand RemoveItemCommand { get; set; }
        public ICommand ItemTappedCommand { get; set; }
        /// <summary>
        /// Taken once from App.DeviceWidth when the view model is created.
        /// </summary>
        public double BannerWidth { get; set; } = App.DeviceWidth;
        InfiniteScrollCollection<ItemsCategoryHomeModel> items;
        private bool _isLoadBusy;
        private int _totalItemCount;
        private ObservableCollection<ShoppingCartModel> cartItems;
        private string loadingImage;
        private string title;
        private string addToCartBtn = "ADD TO CART";
        private int cartItemCount;
        private double keelsDiscountTotal;
        private double nexusDiscountTotal;
        private double discountTotal;
        private bool isCartCountVisible;
        private double deliveryCharge;
        private double subTotal;
        private double total;
        /// <summary>
        /// Stays false until Initialize finishes its first LoadCartItems. Until then LoadCartItems
        /// does not re-sync Items and AppearingCurrentPage does nothing.
        /// </summary>
        private bool isCartInitiated;
        private string imageUrl;

        /// <summary>
        /// Wires the three commands and builds the paged item collection; nothing is fetched until
        /// Initialize runs.
        /// </summary>
        public BrandsPageViewModel(IApiResponseDeserializer _apiResponseDeserializer,
                                   IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            this.CartItemsRepository = _CartItemsRepository;
            // The command runs the async lambda without anyone awaiting it, so IncrementItems and
            // DecrementItems catch and track their own exceptions.
            AddItemCommand = new Command<ItemsCategoryHomeModel>(async obj =>
            {
                await IncrementItems(obj);
            });

            RemoveItemCommand = new Command<ItemsCategoryHomeModel>(async obj =>
            {
                await DecrementItems(obj);
            });

            ItemTappedCommand = new Command<ItemsCategoryHomeModel>(PerformItemTapped);

            if (!string.IsNullOrEmpty(Settings.defaultItemThumbnail))
            {
                LoadingImage = Settings.defaultItemImage;
            }

            CartItems = new ObservableCollection<ShoppingCartModel>();

            // OnLoadMore fetches the next page and returns it for the collection to append;
            // OnCanLoadMore allows a fetch only while fewer items are held than the server's
            // total.
            Items = new InfiniteScrollCollection<ItemsCategoryHomeModel>
            {
                OnLoadMore = async () =>
                {
                    // load the next page
                    IsLoadBusy = true;
                    // Integer division drops any partial page before scaling to an offset: with 45
                    // items loaded and a page size of 20, this gives (45 / 20) * 20 = 40 as
                    // fromCount.
                    var page = ((Items.Count / Constants.PAGE_COUNT_BRANDPAGE) * 20);
                    var items = await loadItemsAsync(page,Constants.PAGE_COUNT_BRANDPAGE);
                    IsLoadBusy = false;
                    return items;

                },
                OnCanLoadMore = () =>
                {
                    return Items.Count < totalItemCount;
                }
            };
        }

        /// <summary>
        /// Runs only when navigation data is given. The cart is loaded first so UpdateItemList can
        /// merge quantities as items arrive. isCartInitiated is set only after that load, so
        /// LoadCartItems does not re-sync a list that is still empty. The final sync stamps every
        /// first-page row from CartItems.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            if (navigationData != null)
            {
                // navigationData is expected to be a BrandsPageNavigation. A brand wins over a
                // campaign group when both are set; with neither, the title and banner image stay
                // unset.
                NavigationParams = navigationData as BrandsPageNavigation;
                if (NavigationParams.BrandListProperty != null)
                {
                    Title = NavigationParams.BrandListProperty.brandName;
                    ImageUrl = NavigationParams.imageUrl;
                }
                else if (NavigationParams.CampaignGroupListProperty != null)
                {
                    Title = NavigationParams.CampaignGroupListProperty.groupName;
                    ImageUrl = NavigationParams.imageUrl;
                }
                await LoadCartItems();
                isCartInitiated = true;
                var initialItems = await loadItemsAsync(0, Constants.PAGE_COUNT_BRANDPAGE);
                Items.AddRange(initialItems);
                UpdateItemListWithAlradyAddedQty();
            }
        }

        /// <summary>
        /// Fetches one page of items for the brand or campaign group and maps each result into a
        /// list-row model merged with its cart quantity. It always returns a list, which is empty
        /// when the HTTP call fails, when the server reports failure (after an alert) or when an
        /// exception is tracked. The loading dialog shown before the request is hidden on each of
        /// these paths.
        /// </summary>
        public async Task<List<ItemsCategoryHomeModel>> loadItemsAsync(int pageIndex, int pageSize)
        {
            List<ItemsCategoryHomeModel> listItems = new List<ItemsCategoryHomeModel>();
            try
            {
                ParamObject paramObject = new ParamObject();

                // Pickup orders are scoped by store and delivery orders by address; the one not in
                // use is sent as an empty string.
                if (Settings.pickupFlag)
                {
                    paramObject.deliveryAddressId = "";
                    paramObject.storeId = Settings.outletIdFlag;
                }
                else
                {
                    paramObject.deliveryAddressId = Settings.deliveryAddressIdFlag;
                    paramObject.storeId = "";
                }

                // fromCount carries the offset worked out by the caller and toCount the page size,
                // both passed through unchanged.
                paramObject.fromCount = pageIndex;
                paramObject.toCount = pageSize;
                // Items are requested in ascending price order.
                paramObject.sortBy = "price_ASC";
                // Exactly one of brandId and campaignGroupID is filled, using the same brand-first
                // precedence as Initialize.
                if (NavigationParams.BrandListProperty != null)
                {
                    paramObject.brandId = NavigationParams.BrandListProperty.brandID;
                    paramObject.campaignGroupID = "";
                }
                else if (NavigationParams.CampaignGroupListProperty != null)
                {
                    paramObject.brandId = "";
                    paramObject.campaignGroupID = NavigationParams.CampaignGroupListProperty.campaignGroupID;
                }

                GetCustomPageDetailsRequestModel requestModel;
                requestModel = new GetCustomPageDetailsRequestModel();
                requestModel.type = NavigationParams.type;
                requestModel.parameters = paramObject;
                requestModel.clientId = Constants.CLIENT_ID;
                requestModel.deviceId = Constants.DEVICE_ID;
                requestModel.deviceType = Constants.DEVICE_TYPE;
                requestModel.appInfo = AppInfo.Version.ToString();

                var jsonObject = JsonConvert.SerializeObject(requestModel);
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                HttpResponseMessage response = await ApiManager.GetCustomPageDetails(requestModel);
                if (response.IsSuccessStatusCode)
                {
                    GetCustomPageDetailsResponseModel model = await ApiResponseDeserializer.GetResponseDeserialized<GetCustomPageDetailsResponseModel>(response);
                    DialogService.HideLoading();

                    // A successful HTTP status can still carry isSuccess false; then nothing is
                    // mapped and the server's error message is shown instead.
                    if (model.isSuccess)
                    {
                        foreach (var item in model.result.itemDetailsList)
                        {
                            ItemsCategoryHomeModel iObject = new ItemsCategoryHomeModel();
                            List<string> urlImages = new List<string>();

                            iObject.ItemId = item.id;
                            // Measured items join base quantity and unit, e.g. baseQty 500 with
                            // unitMeasure "g" gives "500g"; counted items ("NO") take the server's
                            // baseQtyForDisplay text, which GetDisplayAddQty later compares
                            // against.
                            if (!item.unitMeasure.Equals("NO"))
                            {
                                iObject.ItemWeight = item.baseQty.ToString() + item.unitMeasure;
                            }
                            else
                            {
                                iObject.ItemWeight = item.baseQtyForDisplay;
                            }
                            iObject.ItemImage = item.thumbnail;
                            iObject.ItemName = item.name;
                            // Price text is the currency setting, a space, and the amount with two
                            // decimals and group separators, e.g. 1250.5 becomes "1,250.50" in a
                            // culture using those separators.
                            iObject.ItemPrice = Settings.DefaultCurrency + " " + item.pricePerUnit.ToString("N2");
                            iObject.ItemDescription = item.description;
                            urlImages.Add(item.thumbnail);
                            iObject.ItemImages = urlImages;
                            iObject.ItemUnitValidation = item.maxPerOrder;
                            iObject.ItemDiscountedPrice = "";

                            iObject.ItemId = item.id;
                            iObject.ItemSlab = item.slab;
                            iObject.ItemUnitMesure = item.unitMeasure;
                            iObject.BaseQtyForDisplay = item.baseQtyForDisplay;
                            // Computed here with the model's default quantity; UpdateItemList
                            // recomputes it when the item is already in the cart.
                            iObject.DisplayAddQty = GetDisplayAddQty(iObject);
                            iObject.totalItemCount = item.totalItemCount;
                            // Every item repeats the overall total, so the last item on the page
                            // decides the value OnCanLoadMore checks.
                            totalItemCount = item.totalItemCount;
                            iObject.IsWeightDisplay = false;
                            iObject.AvailableStock = item.availableStock;
                            iObject.ItemMinPerOrder = item.minPerOrder;
                            iObject.BaseQty = item.baseQty;
                            iObject.IsLiquorAvailable = item.isLiquorAvailable;
                            iObject.LiquorType = item.liquorType;
                            iObject.itmUnit = item.itmUnit;
                            // Only the first promotion in the list is used. A null or empty list
                            // leaves the promotion fields unset.
                            if (item.promotions != null && item.promotions.Any())
                            {
                                iObject.PromotionLable = item.promotions[0].label;
                                iObject.DiscountType = item.promotions[0].discountType;
                                iObject.PromotionPrice = string.IsNullOrEmpty(item.promotions[0].price) ? "" : Settings.DefaultCurrency + " " + item.promotions[0].price;
                                iObject.SavePrice = item.promotions[0].savePrice.ToString();
                                iObject.Currency = item.currency;
                                // The percentage is floored to a whole number, e.g. "12.75"
                                // becomes "12"; a missing percentage becomes "0".
                                iObject.PromotionPercentage = string.IsNullOrEmpty(item.promotions[0].percentage) ? "0" : Math.Floor(double.Parse(item.promotions[0].percentage)).ToString();
                                iObject.IsPromotionApplicable = item.promotions[0].isApplicable;
                                iObject.PromotionId = item.promotions[0].id;
                                iObject.PromotionCode = item.promotions[0].code;
                                iObject.PromotionName = item.promotions[0].name;
                                iObject.MaxPromoQnty = item.promotions[0].qtyRangeTo;
                                iObject.MinPromoQnty = item.promotions[0].qtyRangeFrom;
                                iObject.ShowPromotionBanner = PromotionService.ShowPromoBanner(item.promotions[0]);

                                // A "%" discount shows now/was prices and a percentage badge. Any
                                // other non-empty type adds the saved amount and no badge. An
                                // empty type falls back to the promotion's own message.
                                if (!string.IsNullOrEmpty(iObject.DiscountType))
                                {
                                    if (iObject.DiscountType == "%")
                                    {
                                        iObject.PromotionMessage = "Now " + iObject.PromotionPrice + ", Was " + iObject.ItemPrice;
                                        iObject.ItemDiscountLbl = iObject.PromotionPercentage + "% ";
                                    }
                                    else
                                    {
                                        iObject.PromotionMessage = "Now " + iObject.PromotionPrice + ", Was " + iObject.ItemPrice + ", Save " + Settings.DefaultCurrency + " " + iObject.SavePrice;
                                        iObject.ItemDiscountLbl = "";
                                    }
                                }
                                else
                                {
                                    iObject.PromotionMessage = item.promotions[0].message;
                                    iObject.ItemDiscountLbl = "";
                                }

                            }
                            // Only a positive stock count marks the item as available.
                            iObject.IsItemAvailable = item.availableStock > 0;

                            // Each item does its own repository read to pick up its cart quantity,
                            // so a page of N items makes N cart reads.
                            var updatedItem = await UpdateItemList(iObject);
                            listItems.Add(updatedItem);
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(model.error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                DialogService.HideLoading();
            }
            return listItems;
        }

        /// <summary>
        /// Builds the quantity text for the add control from WeightCalService.WeightCalculation of
        /// minimum order, slab and ItemQty. Counted items, whose ItemWeight was set to
        /// BaseQtyForDisplay, show the bare number. Measured items whose weight text contains the
        /// unit get the unit appended, e.g. 1.5 with "kg" gives "1.5kg". Anything else shows "0".
        /// Exceptions are tracked and rethrown to the caller.
        /// </summary>
        private string GetDisplayAddQty(ItemsCategoryHomeModel obj)
        {
            try
            {
                string displayAddQty = "0";
                var qty = WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemQty);
                if (obj.ItemWeight == obj.BaseQtyForDisplay)
                {
                    displayAddQty = qty.ToString();
                }
                else if (obj.ItemWeight.Contains(obj.ItemUnitMesure))
                {
                    displayAddQty = qty.ToString() + obj.ItemUnitMesure;
                }

                return displayAddQty;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Sets quantity, display text and in-cart flags from the repository row whose ITEM_ID
        /// matches, mutating and returning the same model. An empty or null cart returns the model
        /// untouched; a cart that has rows but not this item resets its quantity to 0.
        /// </summary>
        private async Task<ItemsCategoryHomeModel> UpdateItemList(ItemsCategoryHomeModel itemsCategoryHomeModel)
        {
            var model = itemsCategoryHomeModel;
            var itemList = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
            if (itemList?.Count > 0)
            {
                var cartItem = itemList.Where(m => m.ITEM_ID == model.ItemId).FirstOrDefault();

                model.ItemQty = cartItem == null ? 0 : cartItem.CART_ITEM_QTY;
                model.DisplayAddQty = GetDisplayAddQty(model);
                model.IsItemInMyCart = cartItem != null ? true : false;
                model.IsWeightDisplay = cartItem != null ? true : false;
            }
            return model;
        }

        /// <summary>
        /// Re-syncs every loaded row with the in-memory CartItems, not the repository, so CartItems
        /// must be rebuilt first. Rows missing from the cart drop to quantity 0 with weight display
        /// off. An exception is tracked and leaves the remaining rows as they were.
        /// </summary>
        private void UpdateItemListWithAlradyAddedQty()
        {
            try
            {
                foreach (var item in Items)
                {
                    var cartItem = CartItems.Where(m => m.ItemCode == item.ItemId).FirstOrDefault();
                    item.ItemQty = cartItem == null ? 0 : cartItem.ItemQty;
                    item.DisplayAddQty = GetDisplayAddQty(item);
                    item.IsItemInMyCart = cartItem != null ? true : false;
                    item.IsWeightDisplay = cartItem != null ? true : false;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task DecrementItems(ItemsCategoryHomeModel obj)
        {
            try
            {
                // The guard stops at zero: ItemQty is lowered only while the computed display
                // quantity is non-zero.
                if (WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemQty) != 0)
                {
                    obj.ItemQty--;
                    if (obj.ItemQty == 0)
                    {
                        obj.IsWeightDisplay = false;
                    }
                }
                obj.DisplayAddQty = GetDisplayAddQty(obj);
                // Runs even when the quantity did not change; at quantity 0 it deletes this item's
                // cart rows.
                await AddToCartExecute(obj);

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Used directly as a command action, hence async void; the try block keeps a navigation
        /// failure from escaping.
        /// </summary>
        private async void PerformItemTapped(ItemsCategoryHomeModel obj)
        {
            try
            {
                await NavigationService.NavigateToAsync<ItemsDetailViewModel>(obj);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Writes an item's current ItemQty to the cart: a positive quantity inserts a full row
        /// built from the list model, and zero removes every row with its id. Before that, each
        /// stored row has its order number cleared and is written back, and the Nexus registration
        /// check runs. Both write paths end in LoadCartItems, which refreshes totals and re-syncs
        /// the list.
        /// </summary>
        private async Task AddToCartExecute(ItemsCategoryHomeModel itemObject)
        {
            try
            {
                previousCartItemCount = 0;
                var currentCartItems = await CartItemsRepository.GetAllRecords();
                List<CartItemsTable> currentCartItemsAsList;

                if (currentCartItems != null)
                {
                    currentCartItemsAsList = (List<CartItemsTable>)currentCartItems;
                    foreach (var cartItem in currentCartItemsAsList)
                    {
                        cartItem.CART_ITEM_ODER_NO = null;
                        await CartItemsRepository.InsertRecord(cartItem);
                    }
                }
                else
                {
                    currentCartItemsAsList = new List<CartItemsTable>();
                }
                // Counts the snapshot taken before this write; an empty or null cart gives 0.
                previousCartItemCount = currentCartItemsAsList.ToList().Count();

                // Looks across the whole loaded list, not only the changed item, so any cart edit
                // runs the check while some Nexus Deals row has a quantity; only the first such
                // row is passed on.
                List<ItemsCategoryHomeModel> nexusItemsInCart = Items.Where(m => m.ItemQty > 0)?.Where(o => o.PromotionName == "Nexus Deals")?.ToList();
                if (nexusItemsInCart?.Count > 0)
                {
                    var existingNexusItem = nexusItemsInCart.FirstOrDefault();
                    await ShowNexusRegistrationPopupIfRequired(existingNexusItem);
                }

                if (itemObject.ItemQty > 0)
                {
                    // Prices are stored as numbers parsed back from the display strings through
                    // ExtractPrice and GetValueDouble; ItemDiscountedPrice, set to "" in
                    // loadItemsAsync, goes through the same conversion.
                    CartItemsTable cItem = new CartItemsTable()
                    {
                        ITEM_ID = itemObject.ItemId,
                        ITEM_NAME = string.IsNullOrEmpty(itemObject.ItemName) ? "" : itemObject.ItemName,
                        CART_ITEM_QTY = itemObject.ItemQty,
                        CART_ADDEDTIME = DateTime.Now,
                        CART_ITEM_PRICE = itemObject.ItemPrice.ExtractPrice().GetValueDouble(),
                        CART_ITEM_WEIGHT = string.IsNullOrEmpty(itemObject.ItemWeight) ? "" : itemObject.ItemWeight,
                        CART_ITEM_DISCOUNTED_PRICE = itemObject.ItemDiscountedPrice.ExtractPrice().GetValueDouble(),
                        CART_ITEM_DISCOUNTLBL = string.IsNullOrEmpty(itemObject.ItemDiscountLbl) ? "" : itemObject.ItemDiscountLbl,
                        CART_ITEM_UNIT_VALIDATION = itemObject.ItemUnitValidation,
                        CART_ITEM_SLAB_QTY = itemObject.ItemSlab,
                        CART_ITEM_QTY_METRIX = itemObject.ItemUnitMesure,
                        CART_ITEM_AVAILABLE_STOCK = itemObject.AvailableStock,
                        ISLIQUOR_AVAILABLE = itemObject.IsLiquorAvailable,
                        LIQUOR_TYPE = itemObject.LiquorType,
                        ITEM_SIZE = itemObject.itmUnit,
                        CART_ITEM_PROMO_LABEL = itemObject.PromotionLable,
                        CART_ITEM_PROMO_DISCOUNT_TYPE = itemObject.DiscountType,
                        CART_ITEM_PROMO_PRICE = itemObject.PromotionPrice,
                        CART_ITEM_PROMO_SAVE_PRICE = itemObject.SavePrice,
                        CART_ITEM_PROMO_CURRENCY = itemObject.Currency,
                        CART_ITEM_PROMO_PERCENTAGE = itemObject.PromotionPercentage,
                        CART_ITEM_PROMO_ISPROMO_APPLICABLE = itemObject.IsPromotionApplicable,
                        CART_ITEM_PROMO_ID = itemObject.PromotionId,
                        CART_ITEM_PROMO_CODE = itemObject.PromotionCode,
                        CART_ITEM_PROMO_NAME = itemObject.PromotionName,
                        CART_ITEM_PROMO_MESSAGE = itemObject.PromotionMessage,
                        CART_ITEM_PROMO_MAX_QNTY = itemObject.MaxPromoQnty,
                        CART_ITEM_PROMO_MIN_QNTY = itemObject.MinPromoQnty,
                        ITEM_MIN_PER_ORDER = itemObject.ItemMinPerOrder,
                        ITEM_BASE_QTY = itemObject.BaseQty,
                        CART_ITEM_ODER_NO = null
                    };

                    await CartItemsRepository.InsertRecord(cItem);

                    await LoadCartItems();

                    // The snapshot predates the insert, so the "added" popup appears only the
                    // first time this item enters the cart and not on later increments.
                    if(!currentCartItemsAsList.Any(cus => cus.ITEM_ID == itemObject.ItemId))
                    {
                        var notificationPopup = new NotificationPopup(200);
                        notificationPopup.Message = "Item added to cart";
                        await PopupNavigation.Instance.PushAsync(notificationPopup);
                    }
                }
                else if (currentCartItemsAsList.Count > 0)
                {
                    // Reached when the quantity is 0. Every row with this item's id is removed,
                    // each with its own popup, and an empty cart skips the branch.
                    foreach (var cartItem in currentCartItemsAsList)
                    {
                        if (cartItem.ITEM_ID == itemObject.ItemId)
                        {
                            var item = new ShoppingCartModel
                            {
                                ItemCode = cartItem.ITEM_ID,
                                ItemName = cartItem.ITEM_NAME
                            };
                            // Removal is keyed by a ShoppingCartModel that carries only the id and
                            // name.
                            await CartItemsRepository.RemoveRecord(item);
                            var notificationPopup = new NotificationPopup(200);
                            notificationPopup.Message = "Item removed from cart";
                            await PopupNavigation.Instance.PushAsync(notificationPopup);
                        }

                    }
                    await LoadCartItems();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// The decision is left to PromotionService.ShouldShowNexusPopup; a failure here is tracked
        /// and does not stop the cart write that follows.
        /// </summary>
        private async Task ShowNexusRegistrationPopupIfRequired(ItemsCategoryHomeModel obj)
        {
            try
            {
                if (PromotionService.ShouldShowNexusPopup(obj))
                {
                    await NavigationService.NavigateToPopupAsync<NexusRegistrationNotificationViewModel>(null);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Rebuilds CartItems from every repository row, then refreshes the row count, discounts,
        /// totals, badge visibility and button caption. When the list has already been loaded it
        /// also re-syncs the quantities shown on each row.
        /// </summary>
        public async Task LoadCartItems()
        {
            try
            {
                var cart = await CartItemsRepository.GetAllRecords();
                var response = (List<CartItemsTable>)cart;
                CartItems.Clear();
                foreach (var item in response)
                {
                    // Counted items ("NO") get the suffix " Item(s)", others a space and their
                    // unit, e.g. " kg"; the stored percentage is floored the same way as in
                    // loadItemsAsync.
                    CartItems.Add(new ShoppingCartModel
                    {
                        ItemCode = item.ITEM_ID,
                        ItemName = item.ITEM_NAME,
                        ItemQty = item.CART_ITEM_QTY,
                        ItemPrice = item.CART_ITEM_PRICE,
                        ItemDiscountedPrice = item.CART_ITEM_DISCOUNTED_PRICE,
                        ItemDiscountLbl = item.CART_ITEM_DISCOUNTLBL,
                        ItemWeight = item.CART_ITEM_WEIGHT,
                        ItemUnitValidation = item.CART_ITEM_UNIT_VALIDATION,
                        ItemDisplayQty = WeightCalService.WeightCalculation(item.ITEM_MIN_PER_ORDER, item.CART_ITEM_SLAB_QTY, item.CART_ITEM_QTY),
                        ItemDisplayQtyMetrix = item.CART_ITEM_QTY_METRIX == "NO"?" Item(s)":" "+item.CART_ITEM_QTY_METRIX,
                        ItemSlabQty = item.CART_ITEM_SLAB_QTY,
                        PromotionLable = item.CART_ITEM_PROMO_LABEL,
                        DiscountType = item.CART_ITEM_PROMO_DISCOUNT_TYPE,
                        PromotionPrice = item.CART_ITEM_PROMO_PRICE,
                        Currency = item.CART_ITEM_PROMO_CURRENCY,
                        SavePrice = item.CART_ITEM_PROMO_SAVE_PRICE,
                        PromotionPercentage = string.IsNullOrEmpty(item.CART_ITEM_PROMO_PERCENTAGE) ? "0" : Math.Floor(double.Parse(item.CART_ITEM_PROMO_PERCENTAGE)).ToString(),
                        IsPromotionApplicable = item.CART_ITEM_PROMO_ISPROMO_APPLICABLE,
                        PromotionId = item.CART_ITEM_PROMO_ID,
                        PromotionCode = item.CART_ITEM_PROMO_CODE,
                        PromotionName = item.CART_ITEM_PROMO_NAME,
                        MaxPromoQnty = item.CART_ITEM_PROMO_MAX_QNTY,
                        MinPromoQnty = item.CART_ITEM_PROMO_MIN_QNTY,
                        ItemAvailableStock = item.CART_ITEM_AVAILABLE_STOCK,
                        ItemMinPerOrder = item.ITEM_MIN_PER_ORDER,
                        BaseQty = item.ITEM_BASE_QTY,
                        IsLiquorAvailable = item.ISLIQUOR_AVAILABLE,
                        LiquorType = item.LIQUOR_TYPE,
                        ItmUnit = item.ITEM_SIZE
                    });
                }

                // Both branches run the same calculations, and CalculationAsync must come first
                // because CalculateAmount subtracts the DiscountTotal it sets; only the badge
                // visibility differs.
                CartItemCount = CartItems.Count;
                if (CartItemCount > 0)
                {
                    await CalculationAsync();
                    CalculateAmount();
                    IsCartCountVisible = true;
                }
                else
                {
                    await CalculationAsync();
                    CalculateAmount();
                    IsCartCountVisible = false;
                }

                // Skipped during Initialize's first load, before any rows have been fetched.
                if (isCartInitiated)
                {
                    UpdateItemListWithAlradyAddedQty();
                }

                if (CartItems != null && CartItems.Count > 0)
                {
                    AddToCartBtn = "UPDATE CART";
                }
                else
                {
                    AddToCartBtn = "ADD TO CART";
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Works out delivery charge, subtotal and total from CartItems and the DiscountTotal
        /// already computed. Subtotal and discount are rounded to two places by formatting with
        /// "{0:N}" and parsing back, e.g. 1234.567 becomes "1,234.57" and then 1234.57; with
        /// delivery 200 and discount 50 the total is 1384.57. An empty cart sets only Total to 0
        /// and keeps the last DeliveryCharge and SubTotal.
        /// </summary>
        private void CalculateAmount()
        {
            try
            {
                bool nexusItemInCart = false;
                // A cart holding exactly one row, the Nexus item, gets free delivery; with any
                // other row beside it the normal rules apply.
                if (CartItems?.Count == 1)
                {
                    if (CartItems?.FirstOrDefault()?.ItemCode == Settings.NexusItemId)
                    {
                        nexusItemInCart = true;
                    }
                }
                if (CartItems.Count > 0)
                {
                    if (nexusItemInCart == true)
                    {
                        DeliveryCharge = 0;
                    }
                    else if (Settings.deliveryOptionFlag.Equals("Pickup"))
                    {
                        DeliveryCharge = 0;
                    }
                    else
                    {
                        DeliveryCharge = Settings.deliveryCharge;
                    }
                    SubTotal = CartItems.Sum(x => x.ItemTotal);
                    Total = (double.Parse(string.Format("{0:N}", SubTotal)) + DeliveryCharge) - double.Parse(string.Format("{0:N}", DiscountTotal));
                }
                else
                {
                    Total = 0;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Loads the cart rows for each of the two promotion names and lets PromotionService work
        /// out each discount; e.g. 150 and 50 give a DiscountTotal of 200. On an exception all
        /// three discount properties keep their previous values.
        /// </summary>
        public async Task CalculationAsync()
        {
            try
            {
                var keelsDealsList = (List<CartItemsTable>)await CartItemsRepository.GetCuztormizeList("Rentenor Deals");
                var KeelsDealsDicount = PromotionService.CalculateRentenorDealsPromotions(keelsDealsList);
                var nexusDealsList = (List<CartItemsTable>)await CartItemsRepository.GetCuztormizeList("Nexus Deals");
                // This local shadows the NexusDiscountTotal property, which is why the assignment
                // below uses this.
                var NexusDiscountTotal = PromotionService.CalculateNexusTotalPromotions(nexusDealsList);
                var discountTotal = KeelsDealsDicount + NexusDiscountTotal;

                KeelsDiscountTotal = KeelsDealsDicount;
                this.NexusDiscountTotal = NexusDiscountTotal;
                DiscountTotal = discountTotal;
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Guest users get the guest popup and no change. For others, the next quantity must pass
        /// the stock check and IsMaximum before ItemQty is raised and written through
        /// AddToCartExecute. Counted items marked IsLiquorAvailable also face the liquor limit.
        /// Each failed check shows its alert and leaves the quantity as it was.
        /// </summary>
        private async Task IncrementItems(ItemsCategoryHomeModel obj)
        {
            try
            {
                if (AuthService.IsGuest())
                {
                    await GuestUserPopupService.GuestuserPopup();
                    return;
                }

                // "NO" marks counted items; any other unit is a measured item, which skips the
                // liquor check.
                if (obj.ItemUnitMesure.Equals("NO"))
                {
                    Double count = obj.ItemQty + 1;
                    // Stock is checked for the quantity after the increment, e.g. ItemQty 3 is
                    // checked as 4.
                    if (PromotionService.CheckAvailableStock(obj.ItemMinPerOrder, count, obj.ItemSlab, obj.AvailableStock))
                    {

                        if (IsMaximum(obj))
                        {
                            if (obj.IsLiquorAvailable)
                            {
                                var IsPermitted = await CheckLiquorTotal(obj);
                                if (IsPermitted)
                                {
                                    obj.ItemQty += 1;
                                    obj.DisplayAddQty = GetDisplayAddQty(obj);
                                    obj.IsWeightDisplay = true;
                                    await AddToCartExecute(obj);
                                }
                                else
                                {
                                    await DialogService.ShowAlertAsync(NorteZa.Utills.Constants.DEFAULT_LIQUOR_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                                }
                            }
                            else
                            {
                                obj.ItemQty += 1;
                                obj.DisplayAddQty = GetDisplayAddQty(obj);
                                obj.IsWeightDisplay = true;
                                await AddToCartExecute(obj);
                            }
                        }
                        else
                        {
                            // The limit comes from ItemUnitValidation, so a limit of 5 ends the
                            // message with "5 Items.".
                            await DialogService.ShowAlertAsync(NorteZa.Utills.Constants.DEFAULT_UNIT_VALIDATION_MESSAGE + obj.ItemUnitValidation.ToString() + " Items.", Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(NorteZa.Utills.Constants.AVAILABLE_STOCK_MSG, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }
                else
                {
                    //With units of measure
                    var itemQtyWeight = obj.ItemQty + 1;
                    if (PromotionService.CheckAvailableStock(obj.ItemMinPerOrder, itemQtyWeight, obj.ItemSlab, obj.AvailableStock))
                    {
                        if (IsMaximum(obj))
                        {
                            //increment the value by one
                            obj.ItemQty += 1;
                            obj.DisplayAddQty = GetDisplayAddQty(obj);
                            obj.IsWeightDisplay = true;
                            await AddToCartExecute(obj);
                        }
                        else
                        {
                            //display a message saying not in the capacity
                            await DialogService.ShowAlertAsync(NorteZa.Utills.Constants.DEFAULT_UNIT_VALIDATION_MESSAGE + obj.ItemUnitValidation.ToString() + obj.ItemUnitMesure, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(NorteZa.Utills.Constants.AVAILABLE_STOCK_MSG, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Decides whether one more unit of a liquor item fits its per-type limit. It sums
        /// WeightCalService.LiquorCalculation over cart rows of the same type, adds this item's
        /// itmUnit and compares with Settings.SoftMaxQuantity or HardMaxQuantity. For instance Soft
        /// rows totalling 4.5 plus an itmUnit of 1 give 5.5, allowed when the limit is at least
        /// 5.5. An empty cart compares itmUnit alone; other types or a cart without liquor rows are
        /// allowed. Exceptions go back to IncrementItems.
        /// </summary>
        private async Task<bool> CheckLiquorTotal(ItemsCategoryHomeModel obj)
        {
            try
            {
                var itemList = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
                if (itemList?.Count > 0)
                {
                    var liquorItems = itemList?.Where(o => o.ISLIQUOR_AVAILABLE == true)?.ToList();
                    if (liquorItems.Count > 0)
                    {
                        var currentItem = liquorItems.Where(w => w.ITEM_ID == obj.ItemId).ToList();
                        if (obj.LiquorType == "Soft")
                        {
                            // The stored rows already include this item's own quantity, so only
                            // the single extra unit is added on top.
                            if (liquorItems.Where(p => p.LIQUOR_TYPE == "Soft").Sum(x => WeightCalService.LiquorCalculation(x.ITEM_SIZE, x.CART_ITEM_QTY)) + obj.itmUnit <= Settings.SoftMaxQuantity)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if (obj.LiquorType == "Hard")
                        {
                            if (liquorItems.Where(p => p.LIQUOR_TYPE == "Hard").Sum(x => WeightCalService.LiquorCalculation(x.ITEM_SIZE, x.CART_ITEM_QTY)) + obj.itmUnit <= Settings.HardMaxQuantity)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (obj.LiquorType == "Soft")
                    {
                        if (obj.itmUnit <= Settings.SoftMaxQuantity)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    else if (obj.LiquorType == "Hard")
                    {
                        if (obj.itmUnit <= Settings.HardMaxQuantity)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Checks the quantity one step ahead against ItemUnitValidation, the server's maxPerOrder.
        /// IncrementItems goes ahead when this returns true and otherwise shows the per-order limit
        /// alert.
        /// </summary>
        private bool IsMaximum(ItemsCategoryHomeModel obj)
        {
            var itemQty = WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemQty + 1);
            return PromotionService.CheckMaximum(itemQty, obj.ItemUnitValidation);
        }

        /// <summary>
        /// Reloads the cart when the page shows again, so cart edits made on other pages reach the
        /// badge, totals and row quantities; before Initialize finishes its first cart load it does
        /// nothing.
        /// </summary>
        internal async Task AppearingCurrentPage(object obj)
        {
            if (isCartInitiated)
            {
                await LoadCartItems();
            }
        }
    }
}
