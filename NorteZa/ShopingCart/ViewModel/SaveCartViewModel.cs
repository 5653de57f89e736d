/*
 * Shows the user's saved carts from the server, lets the user pick, view or delete one, and copies
 * the picked cart's items into the local cart database. Initialize loads the saved carts first and
 * then the order types, which are needed later to build the validate-cart request. Adding a cart
 * runs a chain of steps: an age check when liquor is present, a product search that rebuilds each
 * item with its current price, stock and promotion, a server cart validation, popups for
 * unavailable or holiday items, and finally the local cart rows are replaced and reloaded. The
 * steps pass data through shared state rather than arguments: MyChooseItem holds the picked cart's
 * items, SearchedOrderItems the found products that survive each filter, and UnknownItems and
 * HolidayItem the items to report. Popups receive callbacks that continue the chain where the
 * popup left it.
 */
namespace NorteZa.ShopingCart.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Acr.UserDialogs;
    using Newtonsoft.Json;
    using Rg.Plugins.Popup.Services;
    using NorteZa.CartModule.CheckOutPage.Model;
    using NorteZa.Helpers.Common;
    using NorteZa.Helpers.DIBaseViewModel;
    using NorteZa.Helpers.Settings;
    using NorteZa.HomeModule.HomePage.Model;
    using NorteZa.HomeModule.ItemListPage.Model;
    using NorteZa.Order.Model;
    using NorteZa.PartialViews.Popups.ChangeOrderPopups;
    using NorteZa.PartialViews.Popups.HolidayItemPopups;
    using NorteZa.PartialViews.Popups.LiquorPopups;
    using NorteZa.PartialViews.Popups.OrderPopups;
    using NorteZa.Services.DBServices.DataBaseTables;
    using NorteZa.Services.NetworkServices.APIResponseModel;
    using NorteZa.Services.NetworkServices.DeserializeService;
    using NorteZa.Services.ProfileAndNexusService;
    using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
    using NorteZa.ShopingCart.Model;
    using NorteZa.UserModule.Delivery.Model;
    using NorteZa.Utills;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    /// <summary>
    /// View model behind the saved cart list. The selection rule is that at most one SaveCartModel
    /// is checked at a time. CheckChanged and RemoveItemView enforce this, and loadSaveCartAsync
    /// checks the first cart on load.
    /// </summary>
    public class SaveCartViewModel : BaseViewModel
    {
        /// <summary>
        /// Saved carts returned by the view request. Items are removed locally after a successful
        /// delete, without reloading from the server.
        /// </summary>
        private ObservableCollection<SaveCartModel> _saveCartList = new ObservableCollection<SaveCartModel>();
        /// <summary>
        /// Products found for the picked cart. Validation and the holiday popup remove entries from
        /// this list, and AddToCart writes whatever is left.
        /// </summary>
        private List<ItemsCategoryHomeModel> _searchedorderItems = new List<ItemsCategoryHomeModel>();
        /// <summary>
        /// Items of the checked saved cart, set by AddToCartFunction. Search reads their ids and
        /// quantities, and SearchOrderItems reads their names.
        /// </summary>
        List<ViewCartItem> myChooseItem = new List<ViewCartItem>();
        /// <summary>
        /// Turns an HTTP response into the typed response models used after each API call.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Checkout product lines rebuilt by LoadCart from the database rows; each row yields one
        /// line.
        /// </summary>
        List<CartCheckoutProductAttributes> cartProducts = new List<CartCheckoutProductAttributes>();
        /// <summary>
        /// Snapshot of the cart rows as last read by LoadCart.
        /// </summary>
        List<CartItemsTable> cart = new List<CartItemsTable>();
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        private readonly IProfileAndNexusService ProfileAndNexusService;

        /// <summary>
        /// Numbered list of picked items that the search did not return. It is cleared at the start
        /// of every search.
        /// </summary>
        private List<RepeatOrderItem> _unknownItems = new List<RepeatOrderItem>();
        private ObservableCollection<ShoppingCartModel> cartItems = new ObservableCollection<ShoppingCartModel>();
        /// <summary>
        /// Items reported by validation as unavailable on holiday. When this list is not empty,
        /// UpdateCartWithNewItems shows a popup before anything is written.
        /// </summary>
        private List<ItemsCategoryHomeModel> holidayItem = new List<ItemsCategoryHomeModel>();
        private bool isEmptyList = false;
        private bool isDisplayButton = false;

        /// <summary>
        /// Order types from the reference data call. They stay null until LoadOrderType succeeds,
        /// and GetOrderType depends on them.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> orderTypes;

        public List<ItemsCategoryHomeModel> SearchedOrderItems
        {
            get
            {
                return _searchedorderItems;
            }
            set
            {
                _searchedorderItems = value;
                OnPropertyChanged(nameof(SearchedOrderItems));
            }
        }


        public ObservableCollection<SaveCartModel> SaveCartList
        {
            get
            {
                return _saveCartList;
            }

            set
            {
                _saveCartList = value;
                this.OnPropertyChanged(nameof(SaveCartList));
            }
        }

        public bool IsEmptyList
        {
            get
            {
                return isEmptyList;
            }

            set
            {
                isEmptyList = value;
                this.OnPropertyChanged(nameof(IsEmptyList));
            }
        }


        public bool IsDisplayButton
        {
			get
			{
                return isDisplayButton;
			}

			set
			{
                isDisplayButton = value;
                OnPropertyChanged(nameof(IsDisplayButton));
			}
        }

        public List<ViewCartItem> MyChooseItem
        {
            get
            {
                return myChooseItem;
            }
            set
            {
                myChooseItem = value;
                OnPropertyChanged("MyChooseItem");
            }
        }

        public List<RepeatOrderItem> UnknownItems
        {
            get
            {
                return _unknownItems;
            }

            set
            {
                _unknownItems = value;
                OnPropertyChanged(nameof(UnknownItems));
            }
        }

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

        public List<ItemsCategoryHomeModel> HolidayItem
        {
            get
            {
                return holidayItem;
            }
            set
            {
                holidayItem = value;
                OnPropertyChanged(nameof(HolidayItem));
            }
        }

        /// <summary>
        /// Product returned by the profile service at the start of each add run. Its id is removed
        /// from the search results.
        /// </summary>
        public ItemsCategoryHomeModel nexusItem { get; set; }

        /// <summary>
        /// Bound to each saved cart's check box and makes that cart the only checked one.
        /// </summary>
        public ICommand ICheckChangedCommand { get; set; }

        public ICommand ICommandListViewButtonTapped { get; set; }

        public ICommand ICommandListRemoveButtonTapped { get; set; }

        public ICommand ContinueAddToCartCommand { get; set; }
    
        /// <summary>
        /// Takes its services by injection and wires the commands. The continue command awaits the
        /// whole add chain inside an async lambda.
        /// </summary>
        public SaveCartViewModel(IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository, IProfileAndNexusService profileAndNexusService) 
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _CartItemsRepository;
            this.ProfileAndNexusService = profileAndNexusService;

            this.ICheckChangedCommand = new Command<SaveCartModel>(this.CheckChanged);
            this.ICommandListViewButtonTapped = new Command<SaveCartModel>(this.CheckItemView);
            this.ICommandListRemoveButtonTapped = new Command<SaveCartModel>(this.RemoveItemView);

            this.ContinueAddToCartCommand = new Command(async () =>
            {
                await AddToCartFunction();
            });


        }

        /// <summary>
        /// Entry point of the add chain. It does nothing when no saved cart is checked. When any
        /// item in the checked cart has isLiquorAvailable set and TimeService.checkCurrentTime()
        /// returns true, the chain continues through the age verification popup's callback. In
        /// every other case it goes straight to RepeatMethod without verification.
        /// </summary>
        async Task AddToCartFunction() 
        {
            // Only the first checked cart is used; CheckChanged keeps at most one checked.
            var SelectedObj = SaveCartList.Where(x => x.IsChecked).FirstOrDefault();
            if (SelectedObj != null) 
            {
                // Must be set before RepeatMethod runs, because SearchOrderItems and Search read
                // MyChooseItem rather than taking it as a parameter.
                MyChooseItem = SelectedObj.itemList;
                if (SelectedObj.itemList.Any(cus => cus.isLiquorAvailable)) 
                {
                    if (TimeService.checkCurrentTime())
                    {
                        // The popup calls AgeVerificationDetailsAsync with its result. The null
                        // second argument leaves the popup's other callback unset.
                        await PopupNavigation.Instance.PushAsync(new LiquorAgeVerification(AgeVerificationDetailsAsync, null), true);
                    }
                    else 
                    {
                        await RepeatMethod(false);
                    }

                }
                else 
                {
                    await RepeatMethod(false);
                }
            }
            
        }


        /// <summary>
        /// Refreshes the stored product id to exclude, searches the picked items, and then either
        /// reports the missing ones or moves on to validation. The isVerification flag is passed
        /// through to the search request as IsAgeVerified.
        /// </summary>
        async Task RepeatMethod(bool isVerification)
        {
            // When the service returns null, Settings.NexusItemId keeps the value from an earlier
            // run, and that id is still excluded from the results.
            this.nexusItem = await this.ProfileAndNexusService.GetNexusProductAsync();

            if (this.nexusItem != null)
            {
                Settings.NexusItemId = this.nexusItem.ItemId;
            }


            // Fills SearchedOrderItems and UnknownItems, which are read right below.
            await SearchOrderItems( isVerification);
            if (UnknownItems.Count > 0)
            {
                if (UnknownItems.Count > 0)
                {
                    var title = "Some Products Unavailable";
                    var message = "Sorry, the following items are unavailable.";
                    var items = new ObservableCollection<RepeatOrderItem>(UnknownItems);
                    // Validation does not start until the popup invokes UnknownItemCallback. The
                    // missing items are already absent from SearchedOrderItems, so only the found
                    // items are validated.
                    await
                        PopupNavigation.Instance.PushAsync(new RepeatOrderUnavailablePopup(items,
                            UnknownItemCallback, message, title), true);
                }
            }
            else
            {
                // Everything was found so add to cart               
                await ValidateCartForRepeatOrder(SearchedOrderItems);
            }
        }
     
        /// <summary>
        /// Resumes the chain after the unavailable-items popup and validates whatever was found.
        /// </summary>
        private async void UnknownItemCallback()
        {
            await ValidateCartForRepeatOrder(SearchedOrderItems);
        }

        /// <summary>
        /// Searches the picked items by id and records the ones that came back missing. Afterwards
        /// SearchedOrderItems holds the found products, minus the excluded product, and
        /// UnknownItems holds a numbered line for each picked item whose id is absent, such as "1)
        /// Bread".
        /// </summary>
        private async Task SearchOrderItems(bool IsVerify)
        {
            if (UnknownItems.Count > 0)
            {
                UnknownItems.Clear();
            }
            // Clears the old list instance. It is replaced a few lines below, so this only matters
            // to code that still holds that old instance.
            SearchedOrderItems.Clear();

            List<string> orderItemIds = new List<string>();

            foreach (var item in MyChooseItem)
            {

                orderItemIds.Add(item.itemId);
            }

           
            // The request has one id per picked item, so duplicate ids in the cart are sent twice.
            var searchedItems = await Search(orderItemIds,IsVerify);

            // Drops the excluded product only when a non-empty id is stored. Only the first result
            // with that id is removed.
            if (Settings.NexusItemId != null)
            {
                if (!Settings.NexusItemId.Equals(string.Empty))
                {
                    var nexus = searchedItems.Where(it => it.ItemId == Settings.NexusItemId).FirstOrDefault();
                    if (nexus != null)
                    {
                        searchedItems.Remove(nexus);
                    }
                }
            }

            // Goes through the property setter so bindings are notified of the new list.
            SearchedOrderItems = searchedItems;

            // Check unavailable items
            if (orderItemIds.Count > SearchedOrderItems.Count)
            {

                // The count check only triggers this scan. An item counts as missing when no found
                // product has its id, so a found item that appears twice in the cart is never
                // reported.
                var unavailable = MyChooseItem.Where(item => !SearchedOrderItems.Any(e => item.itemId == e.ItemId));
                int cnt = 0;
                foreach (var item in unavailable)
                {
                    cnt++;
                    string concate = string.Format("{0}) {1}", cnt, item.itemName);
                    UnknownItems.Add(new RepeatOrderItem { ItemIndex = cnt, ConcatString = concate });
                }


            }
        }

        /// <summary>
        /// Calls the product search API for the given ids and maps each result into an
        /// ItemsCategoryHomeModel with quantity, weight label, price text, stock and the first
        /// promotion. It returns an empty list when the HTTP status fails or the response reports
        /// failure. If an exception is thrown, it returns the items mapped up to that point. The
        /// loading dialog is hidden on every path.
        /// </summary>
        private async Task<List<ItemsCategoryHomeModel>> Search(List<string> itemIds, bool IsVerify)
        {
            List<ItemsCategoryHomeModel> listItems = new List<ItemsCategoryHomeModel>();


            try
            {
                var requestParam = new SearchRequestParamModel();

                // The request targets either the pickup store or the delivery address; the other
                // field is sent empty.
                if (Settings.pickupFlag)
                {
                    
                    requestParam.deliveryAddressId = "";
                    requestParam.storeId = Settings.outletIdFlag;
                }


                else
                {
                    requestParam.deliveryAddressId = Settings.deliveryAddressIdFlag;
                    requestParam.storeId = "";
                }

                requestParam.freeText = "";
                requestParam.pageNo = 0;
                // One large page, so all requested ids come back in a single call.
                requestParam.pageSize = 10000;
                requestParam.itemIds = itemIds;
                // Passes on whether the age check was confirmed.
                requestParam.IsAgeVerified = IsVerify;
                
                var requestModel = new SearchRequestModel();
                requestModel.type = Constants.SEARCH_PRODUCTS;
                requestModel.parameters = requestParam;
                requestModel.clientId = Constants.CLIENT_ID;
                requestModel.deviceId = Constants.DEVICE_ID;
                requestModel.deviceType = Device.RuntimePlatform;
                requestModel.AppInfo = AppInfo.Version.ToString();


                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);

                var response = await ApiManager.SearchItems(requestModel);

                if (response.IsSuccessStatusCode)
                {
                    SearchResponse searchResponse1 = null;
                    searchResponse1 = await ApiResponseDeserializer.GetResponseDeserialized<SearchResponse>(response);
                  
                    DialogService.HideLoading();
                    // When isSuccess is false, the server's error message is shown and the list
                    // stays empty.
                    if (searchResponse1.isSuccess)
                    {
                        foreach (SearchResult searchItem in searchResponse1.result)
                        {
                            var itemEntryModel = new ItemsCategoryHomeModel();
                            // Takes the quantity from the picked cart line with the same id. If
                            // several lines match, the last one wins. With no match, ItemQty keeps
                            // the model's default.
                            foreach (var item in MyChooseItem)
                            {
                                if (item.itemId == searchItem.id) 
                                {
                                    // Converts the saved quantity into the click count form used
                                    // by the item model, using the product's current minimum per
                                    // order and slab.
                                    itemEntryModel.ItemQty = WeightCalService.ItemClickCount(item.quantity, searchItem.minPerOrder, searchItem.slab);

                                }
                            }
                            itemEntryModel.ItemId = searchItem.id;
                            // A unit of "NO" marks a counted item and gets the default label.
                            // Otherwise the label is base quantity plus unit, for example baseQty
                            // 500 and unit "g" give "500g".
                            if (!searchItem.unitMeasure.Equals("NO"))
                            {
                                itemEntryModel.ItemWeight = searchItem.baseQty + searchItem.unitMeasure;
                            }
                            else
                            {
                                itemEntryModel.ItemWeight = Constants.DEFAULT_UNIT_LABEL;
                            }


                            itemEntryModel.ItemImage = searchItem.thumbnail;
                            itemEntryModel.ItemName = searchItem.name;
                            // Price text is the currency, a space and the price with two decimals,
                            // for example 12.5 becomes "12.50" after the currency.
                            // GetValidateCartRequest and AddToCart parse this string back into a
                            // number.
                            itemEntryModel.ItemPrice = Settings.DefaultCurrency + " " + String.Format("{0:N2}", searchItem.pricePerUnit);
                            itemEntryModel.ItemDescription = searchItem.description;
                            itemEntryModel.ItemImages = searchItem.image;
                            itemEntryModel.ItemUnitValidation = searchItem.maxPerOrder;

                            // Saved-cart items never carry a discounted price, so AddToCart stores
                            // this empty value through PriceHelper.
                            itemEntryModel.ItemDiscountedPrice = "";

                            itemEntryModel.ItemId = searchItem.id;
                            itemEntryModel.ItemSlab = searchItem.slab;
                            itemEntryModel.ItemUnitMesure = searchItem.unitMeasure;
                            itemEntryModel.totalItemCount = searchItem.totalItemCount;
                            itemEntryModel.ItemMinPerOrder = searchItem.minPerOrder;
                            itemEntryModel.BaseQty = searchItem.baseQty;
                            itemEntryModel.AvailableStock = searchItem.availableStock;
                            // Must come after ItemQty, ItemMinPerOrder, ItemSlab, ItemWeight and
                            // ItemUnitMesure are set, because GetDisplayAddQty reads all of them.
                            itemEntryModel.DisplayAddQty = this.GetDisplayAddQty(itemEntryModel);
                            itemEntryModel.IsLiquorAvailable = searchItem.isLiquorAvailable;
                            itemEntryModel.LiquorType = searchItem.liquorType;
                            itemEntryModel.itmUnit = searchItem.itmUnit;

                            // Only the first promotion of a product is used; any others are
                            // ignored.
                            if (searchItem.promotions.Count > 0)
                            {
                                itemEntryModel.PromotionLable = searchItem.promotions[0].promotionLable;
                                itemEntryModel.DiscountType = searchItem.promotions[0].discountType;
                                itemEntryModel.PromotionPrice =  string.IsNullOrEmpty(searchItem.promotions[0].promotionPrice) ? "" : Settings.DefaultCurrency + " " + searchItem.promotions[0].promotionPrice;
                                itemEntryModel.SavePrice = searchItem.promotions[0].savePrice;
                                itemEntryModel.Currency = searchItem.promotions[0].currency;
                                // The percentage is cut to a whole number, for example "12.75"
                                // becomes "12". An empty value becomes "0".
                                itemEntryModel.PromotionPercentage = string.IsNullOrEmpty(searchItem.promotions[0].promotionPercentage) ? "0" : Math.Floor(Convert.ToDouble(searchItem.promotions[0].promotionPercentage)).ToString();
                                itemEntryModel.IsPromotionApplicable = searchItem.promotions[0].isPromotionApplicable;
                                itemEntryModel.PromotionId = searchItem.promotions[0].promotionId;
                                itemEntryModel.PromotionCode = searchItem.promotions[0].promotionCode;
                                itemEntryModel.PromotionName = searchItem.promotions[0].promotionName;
                                itemEntryModel.MaxPromoQnty = searchItem.promotions[0].maxPromoQnty;
                                itemEntryModel.MinPromoQnty = searchItem.promotions[0].minPromoQnty;

                                // An applicable promotion with a discount type builds the "Now,
                                // Was" message itself. A percentage type also gets a label such as
                                // "12% ", while any other type adds a "Save" amount. Otherwise the
                                // server's own message is used.
                                if (itemEntryModel.IsPromotionApplicable && (!string.IsNullOrEmpty(itemEntryModel.DiscountType)))
                                {
                                    if (itemEntryModel.DiscountType == "%")
                                    {
                                        itemEntryModel.PromotionMessage = "Now " + itemEntryModel.PromotionPrice + ", Was " + itemEntryModel.ItemPrice;
                                        itemEntryModel.ItemDiscountLbl = itemEntryModel.PromotionPercentage + "% ";

                                    }
                                    else
                                    {
                                        itemEntryModel.PromotionMessage = "Now " + itemEntryModel.PromotionPrice + ", Was " + itemEntryModel.ItemPrice + ", Save " + Settings.DefaultCurrency + " " + itemEntryModel.SavePrice;
                                        itemEntryModel.ItemDiscountLbl = "";
                                    }
                                }
                                else
                                {
                                    itemEntryModel.PromotionMessage = searchItem.promotions[0].promotionMessage;
                                    itemEntryModel.ItemDiscountLbl = "";
                                }



                            }

                            // Out-of-stock products are still returned and marked unavailable.
                            // Validation is what removes them later.
                            itemEntryModel.IsItemAvailable = searchItem.availableStock > 0;
                            itemEntryModel.AvailableStock = searchItem.availableStock;
                            listItems.Add(itemEntryModel);
                        }
                    }
                    else
                    {

                        // The loading dialog was already hidden above, so the alert is not shown
                        // behind it.
                        await DialogService.ShowAlertAsync(searchResponse1.Error.Message, "Message", "OK");
                    }


                }
                else
                {
                    DialogService.HideLoading();

                }

            }
            catch (Exception ex)
            {
                // The exception is not logged here. The caller receives the partial or empty list.
                DialogService.HideLoading();
            }

            return listItems;
        }

        /// <summary>
        /// Builds the quantity text shown next to an item from WeightCalService.WeightCalculation.
        /// Counted items get the bare number. Weighed items get the number plus the unit, for
        /// example a result of 2 with unit "kg" and weight "1kg" gives "2kg". If the weight label
        /// does not contain the unit, the text stays "0". Errors are logged and rethrown.
        /// </summary>
        private string GetDisplayAddQty(ItemsCategoryHomeModel obj)
        {

            try
            {
                string displayAddQty = "0";

                double itemAdd = WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemQty);
                if (obj.ItemWeight == Constants.DEFAULT_UNIT_LABEL)
                {
                    displayAddQty = itemAdd.ToString();
                }
                else
                {
                    // ItemWeight is baseQty followed by the unit, so this holds for items built in
                    // Search. A null ItemWeight throws here and is logged and rethrown.
                    if (obj.ItemWeight.Contains(obj.ItemUnitMesure))
                    {
                        displayAddQty = itemAdd.ToString() + obj.ItemUnitMesure;
                    }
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
        /// Sends the found items to the server for cart validation. On success it continues to
        /// UpdateCartWithNewItems. On item errors it removes out-of-stock or unavailable items from
        /// SearchedOrderItems and reports them in a popup, and collects holiday-restricted items
        /// into HolidayItem for the next step. Both callers in this class pass SearchedOrderItems
        /// itself, so orderItems is the same list instance that shrinks here.
        /// </summary>
        public async Task ValidateCartForRepeatOrder(List<ItemsCategoryHomeModel> orderItems)
        {
            List<RepeatOrderItem> lstUnavailableItem = null;
            // Clearing first keeps holiday items from an earlier run out of this one.
            if (HolidayItem.Count > 0)
            {
                HolidayItem.Clear();
            }
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                // GetOrderType must find a matching order type, so LoadOrderType has to have
                // succeeded. Otherwise reading its id throws, and the catch below logs the
                // exception and ends the chain.
                ValidateCartRequestModel requestModel = GetValidateCartRequest(orderItems);
                var response = await ApiManager.ValidateCart(requestModel);
                if (response.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var validateCartResponse = await ApiResponseDeserializer.GetResponseDeserialized<ValidateCartResponseModel>(response);
                    if (validateCartResponse.isSuccess)
                    {
                        DialogService.HideLoading();
                        // The chain continues straight away with no popup when the whole cart
                        // validates.
                        await UpdateCartWithNewItems();
                        return;
                    }
                    else
                    {
                      
                        if (validateCartResponse.itemError != null)
                        {
                            if (validateCartResponse.itemError.Count > 0)
                            {
                                lstUnavailableItem = new List<RepeatOrderItem>();
                                int count = 0;
                                foreach (var itemError in validateCartResponse.itemError)
                                {
                                    // Only these two exception types are reported as unavailable.
                                    // The counter still increases when the id is not found in
                                    // orderItems, so the popup numbering can skip a value.
                                    if (itemError.exceptionType == "OutOfStock" || itemError.exceptionType == "ItemNotAvailable")
                                    {
                                        count++;
                                        ItemsCategoryHomeModel unavailableItem = orderItems.Where(c => c.ItemId == itemError.itemId).FirstOrDefault();
                                        if (unavailableItem != null)
                                        {
                                            string itemCount = "";
                                            // Counted items get the word "Items" after the
                                            // quantity, for example "Milk - 2 Items". Weighed
                                            // items get nothing extra, because DisplayAddQty
                                            // already ends with the unit.
                                            if (unavailableItem.ItemUnitMesure == "NO")
                                            {
                                                itemCount = "Items";

                                            }
                                            string units = itemCount;
                                            string Result = unavailableItem.ItemName + " - " + unavailableItem.DisplayAddQty + " " + units;

                                            lstUnavailableItem.Add(new RepeatOrderItem { Item = unavailableItem.ItemName, ItemIndex = count, ConcatString = Result });
                                            // Removing the item here is what keeps it out of the
                                            // cart once the popup's callback runs.
                                            SearchedOrderItems.Remove(unavailableItem);
                                        }
                                    }
                                    if (itemError.exceptionType == "ItemHolidayUnavailability")
                                    {
                                        ItemsCategoryHomeModel excludedIntems = orderItems.Where(c => c.ItemId == itemError.itemId).FirstOrDefault();
                                        // When no order item has the reported id, null is added,
                                        // and UpdateCartWithNewItems later fails when it reads
                                        // that entry.
                                        HolidayItem.Add(excludedIntems);

                                    }
                                }


                                // The message names the pickup store or the delivery location,
                                // following the stored delivery option.
                                string locationText = string.Empty;
                                if (Settings.deliveryOptionFlag.Equals("Pickup"))
                                {
                                    locationText = "pickup store";
                                }
                                else
                                {
                                    locationText = "delivery location";
                                }

                                if (lstUnavailableItem.Count > 0)
                                {
                                    var title = "Items Unavailable";
                                    var message = "Sorry, the following items are unavailable in the selected "+locationText+".";
                                    var items = new ObservableCollection<RepeatOrderItem>(lstUnavailableItem);
                                    // The popup's callback adds the items to the cart; items
                                    // listed here were removed from SearchedOrderItems, so they
                                    // are not added.
                                    await
                                        PopupNavigation.Instance.PushAsync(new RepeatOrderUnavailablePopup(items,
                                            UpdateCartCallback, message, title), true);
                                }
                                else
                                {
                                    // Only holiday items, or other error types, were reported.
                                    // UpdateCartWithNewItems decides whether a holiday popup is
                                    // needed.
                                    await UpdateCartWithNewItems();
                                }
                            }
                            else
                            {
                                // An empty item error list shows the server's general error and
                                // stops the chain.
                                await DialogService.ShowAlertAsync(validateCartResponse.error.Message, "Message", "OK");
                            }

                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(validateCartResponse.error.Message, "Message", "OK");
                        }
                    }


                }
                else
                {
                    DialogService.HideLoading();
                }


            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }


        /// <summary>
        /// Resumes the chain after the unavailable-items popup is dismissed.
        /// </summary>
        private async void UpdateCartCallback()
        {
            await UpdateCartWithNewItems();
        }



        /// <summary>
        /// Builds the validate-cart request: one product line per order item with quantity,
        /// discount, discount quantity, unit price and promotion id, together with the order type,
        /// the current time, the optional birth date and either the store or the delivery address.
        /// Any exception is logged and rethrown to ValidateCartForRepeatOrder.
        /// </summary>
        private ValidateCartRequestModel GetValidateCartRequest(List<ItemsCategoryHomeModel> orderItems)
        {
            try
            {
               
                var products = new List<CartCheckoutProductAttributes>();


                foreach (var item in orderItems)
                {
                    // Calculations.CalculateDiscountQty works on the item model here, while
                    // LoadCart calls it with a stored cart row.
                    var discountQty = Calculations.CalculateDiscountQty(item);

                    // The unit price is recovered from the display text by removing
                    // Constants.DEFAULT_CURRENCY and all spaces, then converting. For example,
                    // currency plus " 12.50" becomes 12.5. An empty price counts as "0". The
                    // discount is the SavePrice parsed with TryParse, or 0 when it does not parse.
                    products.Add(new CartCheckoutProductAttributes
                    {
                        qty = WeightCalService.WeightCalculation(item.ItemMinPerOrder, item.ItemSlab, item.ItemQty),
                        id = item.ItemId,
                        isLiquor = item.IsLiquorAvailable,
                        discount = this.GetStringAsDouble(item.SavePrice),
                        discountQty = discountQty,
                        unitPrice = Convert.ToDouble((String.IsNullOrEmpty(item.ItemPrice) ? "0" : item.ItemPrice).Replace(Constants.DEFAULT_CURRENCY, "").Replace(" ", "")),
                        promotionId = item.PromotionId
                    });
                }

                var requestModel = new ValidateCartRequestModel();
                requestModel.orderTypeId = this.GetOrderType().id;
                requestModel.timeSlot = "";
                requestModel.orderDate = DateTime.Now;
                requestModel.clientId = Constants.CLIENT_ID;
                requestModel.deviceId = Constants.DEVICE_ID;
                requestModel.deviceType = Constants.DEVICE_TYPE;
                requestModel.products = products;
                // The stored birth date is sent only when both TimeService checks return true. In
                // every other case an empty string is sent.
                requestModel.DateOfBirth = TimeService.checkCreateDate() && TimeService.checkCurrentTime() ? Settings.BirthdayDetail : "";


                // Pickup sends the outlet id and an empty address id. Every other option sends the
                // delivery address id and an empty store id.
                if (Settings.deliveryOptionFlag.Equals("Pickup"))
                {
                    requestModel.storeId = Settings.outletIdFlag;
                    requestModel.deliveryAddressId = "";
                }
                else
                {
                    requestModel.storeId = "";
                    requestModel.deliveryAddressId = Settings.deliveryAddressIdFlag;
                }
                return requestModel;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }


        }



        /// <summary>
        /// Fetches the order type reference data into orderTypes. A failed HTTP status leaves
        /// orderTypes unchanged without any message. A failed response shows the server's error,
        /// and exceptions hide the loader and are logged.
        /// </summary>
        async Task LoadOrderType()
        {
            try
            {                
                var requestModel = new ReferenceDataRequest();
                requestModel.type = Constants.REF_ORDERTYPE;
                requestModel.parentId = "";
                requestModel.deliveryAddressId = "";
                requestModel.clientId = Constants.CLIENT_ID;
                requestModel.deviceId = Constants.DEVICE_ID;
                requestModel.deviceType = Constants.DEVICE_TYPE;

                var response = await ApiManager.GetReferenceData(requestModel);

                if (response.IsSuccessStatusCode)
                {
                    var referenceDataResponse = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(response);
                    if (referenceDataResponse.isSuccess)
                    {
                        var result = new ObservableCollection<ReferenceDataResult>(referenceDataResponse.result);
                        // GetOrderType and CheckItemView both read this collection.
                        orderTypes = result;
                    }
                    else 
                    {
                        
                        await DialogService.ShowAlertAsync(referenceDataResponse.Error.Message, "Message", "OK");

                    }
                }


            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Picks the order type named "Pickup" or "Delivery" to match the stored delivery option.
        /// It returns null when the types are not loaded, when the list is empty, or when no name
        /// matches.
        /// </summary>
        ReferenceDataResult GetOrderType()
        {
            try
            {
                if (orderTypes != null)
                {
                    if (orderTypes.Count > 0)
                    {
                        if (Settings.deliveryOptionFlag.Equals("Pickup"))
                        {
                            return orderTypes.Where(ot => ot.name == "Pickup").FirstOrDefault();

                        }
                        else
                        {
                            return orderTypes.Where(ot => ot.name == "Delivery").FirstOrDefault();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
            return null;
        }

        /// <summary>
        /// Last check before writing to the cart. With no found items nothing happens. With holiday
        /// items it shows a numbered popup and leaves the writing to ConfirmChangeCallback.
        /// Otherwise it adds the found items straight away. Any exception ends the method without a
        /// message.
        /// </summary>
        private async Task UpdateCartWithNewItems()
        {
            try
            {
                if (SearchedOrderItems != null && SearchedOrderItems.Count > 0)
                {
                    // The popup is the only way forward in this branch. If its callback reports no
                    // chosen items, nothing is added.
                    if (HolidayItem.Count > 0)
                    {
                        var holidayItems = new List<OutletChangeItemModel>();
                        int cnt = 0;
                        foreach (var item in HolidayItem)
                        {
                            cnt++;
                            string units = "";
                            if (item.ItemUnitMesure == "NO")
                            {
                                units = "Items";
                            }
                            // Each line is numbered and ends with the quantity and, for counted
                            // items, the word "Items", for example "1) Bread - 2Items".
                            string Result = string.Format("{0}) {1} - {2}{3}", cnt, item.ItemName, item.DisplayAddQty, units);

                            holidayItems.Add(new OutletChangeItemModel { ItemCode = item.ItemId, Item = item.ItemName, ItemIndex = cnt, ConcatString = Result });
                        }

                        if (holidayItems.Count > 0)
                        {
                            await
                                PopupNavigation.Instance.PushAsync(new HolidayNotSellingItems(holidayItems, null, null, ConfirmChangeCallback), true);


                        }
                    }
                    else 
                    {
                        await AddToCart(SearchedOrderItems);
                    }
                   
                }



            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Callback from the holiday popup. It removes each returned item from SearchedOrderItems
        /// and then adds what remains. An empty change list adds nothing. The error and promotion
        /// lists are not used.
        /// </summary>
        private async void ConfirmChangeCallback(List<OutletChangeItemModel> _changeItems, List<ErrorItems> _errorItems, List<PromotionModel> _promotionsItem)
        {
            if (_changeItems.Count > 0)
            {
                foreach (var itm in _changeItems)
                {

                    // Single throws when an id matches no found item or more than one. The
                    // returned codes are the ItemIds built into the popup list above.
                    var rm = SearchedOrderItems.Single(r => r.ItemId == itm.ItemCode);
                    SearchedOrderItems.Remove(rm);

                }

                await AddToCart(SearchedOrderItems);

            }
        }

        /// <summary>
        /// Writes the given items into the local cart database. Existing rows with the same item id
        /// are deleted first, so the saved cart's quantities replace the current ones rather than
        /// adding to them. It then reloads the cart and shows the success popup. Failures are
        /// logged, and the popup is not shown.
        /// </summary>
        async Task AddToCart(List<ItemsCategoryHomeModel> orderItems)
        {
            try
            {
                var allRecords = await CartItemsRepository.GetAllRecords();

                List<CartItemsTable> currentCartItemsAsList;
                if (allRecords != null)
                {
                    // The cast requires the repository to return a List; any other collection type
                    // throws, and the error is logged.
                    currentCartItemsAsList = (List<CartItemsTable>)allRecords;
                }
                else
                {
                    currentCartItemsAsList = new List<CartItemsTable>();
                }


               
                if (currentCartItemsAsList != null && orderItems != null)
                {
                    if (currentCartItemsAsList.Count > 0)
                    {
                        foreach (var item in orderItems)
                        {
                            foreach (var cartItem in currentCartItemsAsList)
                            {
                                if (item.ItemId == cartItem.ITEM_ID)
                                {
                                    var deleteItemModel = new ShoppingCartModel()
                                    {
                                        ItemCode = item.ItemId,
                                        ItemName = item.ItemName,
                                        
                                    };
                                    // Deletion goes through a ShoppingCartModel that carries only
                                    // the code and name.
                                    await CartItemsRepository.RemoveRecord(deleteItemModel);
                                }

                            }
                        }


                    }
                }


                // Prices are stored as numbers taken back from the display strings through PriceHelper;
                // the discounted price is empty for these items, as set in Search.
                foreach (var item in orderItems)
                {

                    var insertItemModel = new CartItemsTable()
                    {
                        ITEM_ID = item.ItemId,
                        ITEM_NAME = string.IsNullOrEmpty(item.ItemName) ? "" : item.ItemName,
                        CART_ITEM_QTY = item.ItemQty,
                        CART_ADDEDTIME = DateTime.Now,
                        CART_ITEM_PRICE = PriceHelper.GetValueDouble(PriceHelper.ExtractPrice(item.ItemPrice)),
                        CART_ITEM_WEIGHT = string.IsNullOrEmpty(item.ItemWeight) ? "" : item.ItemWeight,
                        CART_ITEM_DISCOUNTED_PRICE = PriceHelper.GetValueDouble(PriceHelper.ExtractPrice(item.ItemDiscountedPrice)),
                        CART_ITEM_DISCOUNTLBL = string.IsNullOrEmpty(item.ItemDiscountLbl) ? "" : item.ItemDiscountLbl,
                        CART_ITEM_UNIT_VALIDATION = item.ItemUnitValidation,
                        CART_ITEM_SLAB_QTY = item.ItemSlab,
                        CART_ITEM_AVAILABLE_STOCK = item.AvailableStock,
                        CART_ITEM_QTY_METRIX = item.ItemUnitMesure,
                        ITEM_MIN_PER_ORDER = item.ItemMinPerOrder,
                        ITEM_BASE_QTY = item.BaseQty,
                        ISLIQUOR_AVAILABLE = item.IsLiquorAvailable,
                        LIQUOR_TYPE = item.LiquorType,
                        ITEM_SIZE = item.itmUnit,
                        CART_ITEM_PROMO_LABEL = item.PromotionLable,
                        CART_ITEM_PROMO_DISCOUNT_TYPE = item.DiscountType,
                        CART_ITEM_PROMO_PRICE = item.PromotionPrice,
                        CART_ITEM_PROMO_SAVE_PRICE = item.SavePrice,
                        CART_ITEM_PROMO_CURRENCY = item.Currency,
                        CART_ITEM_PROMO_PERCENTAGE = item.PromotionPercentage,
                        CART_ITEM_PROMO_ISPROMO_APPLICABLE = item.IsPromotionApplicable,
                        CART_ITEM_PROMO_ID = item.PromotionId,
                        CART_ITEM_PROMO_CODE = item.PromotionCode,
                        CART_ITEM_PROMO_NAME = item.PromotionName,
                        CART_ITEM_PROMO_MESSAGE = item.PromotionMessage,
                        CART_ITEM_PROMO_MAX_QNTY = item.MaxPromoQnty,
                        CART_ITEM_PROMO_MIN_QNTY = item.MinPromoQnty

                    };

                    // One insert per item, awaited in order. A failure partway leaves the earlier
                    // rows in place.
                    await CartItemsRepository.InsertRecord(insertItemModel);

                }
                // Refreshes CartItems and cartProducts from the database so they include the new
                // rows.
                await LoadCart();               
                await PopupNavigation.Instance.PushAsync(new RepeatOrderSuccessPopup(""), true);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }


        /// <summary>
        /// Rebuilds CartItems and cartProducts from all stored cart rows. For each row it formats
        /// the promotion message and percentage label and computes the display quantity, then adds
        /// one checkout line. Exceptions are logged and rethrown to AddToCart.
        /// </summary>
        private async Task LoadCart()
        {
            try
            {

                
                var _cart = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
                cart = _cart;     
                // A new list replaces the old one, while CartItems is cleared in place so existing
                // bindings keep the same collection.
                cartProducts = new List<CartCheckoutProductAttributes>();

                this.CartItems.Clear();
                foreach (CartItemsTable item in _cart)
                {
                   
                    string strDiscount = null;
                    string percentage = null;

                    if (item.CART_ITEM_PROMO_ISPROMO_APPLICABLE && (!string.IsNullOrEmpty(item.CART_ITEM_PROMO_DISCOUNT_TYPE)))
                    {
                        if (item.CART_ITEM_PROMO_DISCOUNT_TYPE == "%")
                        {
                            strDiscount = "Now " + item.CART_ITEM_PROMO_PRICE + ", Was " + Settings.DefaultCurrency + " " + item.CART_ITEM_PRICE.ToString("N2");
                            // double.Parse throws on an empty or non-numeric percentage. The error
                            // then reaches the catch below and is rethrown.
                            percentage = Math.Floor(double.Parse(item.CART_ITEM_PROMO_PERCENTAGE)).ToString() + "% ";

                        }
                        else
                        {
                            strDiscount = "Now " + item.CART_ITEM_PROMO_PRICE + ", Was " + Settings.DefaultCurrency + " " + item.CART_ITEM_PRICE.ToString("N2") + ", Save " + Settings.DefaultCurrency + " " + item.CART_ITEM_PROMO_SAVE_PRICE;
                            percentage = "";
                        }
                    }
                    else
                    {
                        strDiscount = "";
                        percentage = "";
                    }

                    CartItems.Add(new ShoppingCartModel()
                    {
                        ItemCode = item.ITEM_ID,
                        ItemName = item.ITEM_NAME,
                        ItemPrice = item.CART_ITEM_PRICE,
                        ItemQty = item.CART_ITEM_QTY,
                        ItemDiscountedPrice = item.CART_ITEM_DISCOUNTED_PRICE,
                        ItemDiscountLbl = item.CART_ITEM_DISCOUNTLBL,
                        ItemWeight = item.CART_ITEM_WEIGHT,
                        ItemUnitValidation = item.CART_ITEM_UNIT_VALIDATION,
                        ItemDisplayQty = WeightCalService.WeightCalculation(item.ITEM_MIN_PER_ORDER, item.CART_ITEM_SLAB_QTY, item.CART_ITEM_QTY),
                        ItemDisplayQtyMetrix = item.CART_ITEM_QTY_METRIX == "NO" ? " Item(s)" : " " + item.CART_ITEM_QTY_METRIX,
                        ItemSlabQty = item.CART_ITEM_SLAB_QTY,
                        PromotionLable = item.CART_ITEM_PROMO_LABEL,
                        DiscountType = item.CART_ITEM_PROMO_DISCOUNT_TYPE,
                        PromotionPrice = item.CART_ITEM_PROMO_PRICE,
                        Currency = item.CART_ITEM_PROMO_CURRENCY,
                        SavePrice = item.CART_ITEM_PROMO_SAVE_PRICE,
                        PromotionPercentage = string.IsNullOrEmpty(item.CART_ITEM_PROMO_PERCENTAGE) ? "0" : Math.Floor(Convert.ToDouble(item.CART_ITEM_PROMO_PERCENTAGE)).ToString(),
                        IsPromotionApplicable = item.CART_ITEM_PROMO_ISPROMO_APPLICABLE,
                        PromotionId = item.CART_ITEM_PROMO_ID,
                        PromotionCode = item.CART_ITEM_PROMO_CODE,
                        PromotionName = item.CART_ITEM_PROMO_NAME,
                        DisplayPercentage = percentage,
                        PromotionMessage = strDiscount,
                        MaxPromoQnty = item.CART_ITEM_PROMO_MAX_QNTY,
                        MinPromoQnty = item.CART_ITEM_PROMO_MIN_QNTY,
                        BaseQty = item.ITEM_BASE_QTY,
                        ItemMinPerOrder = item.ITEM_MIN_PER_ORDER,
                        ItemAvailableStock = item.CART_ITEM_AVAILABLE_STOCK,
                        IsLiquorAvailable = item.ISLIQUOR_AVAILABLE,
                        LiquorType = item.LIQUOR_TYPE,
                        ItmUnit = item.ITEM_SIZE
                    });

                    // Discount quantity is computed from the stored row, not from the view model.
                    var discountQty = Calculations.CalculateDiscountQty(item);

                    // Discount and promotion id are sent only when the promotion applies. The
                    // promotion id falls back to an empty string when it is missing, and to null
                    // when the promotion does not apply.
                    cartProducts.Add(new CartCheckoutProductAttributes
                    {
                        id = item.ITEM_ID,
                        qty = WeightCalService.WeightCalculation(item.ITEM_MIN_PER_ORDER, item.CART_ITEM_SLAB_QTY, item.CART_ITEM_QTY),
                        unitPrice = item.CART_ITEM_PRICE,
                        discount = item.CART_ITEM_PROMO_ISPROMO_APPLICABLE ? this.GetValueDouble(item.CART_ITEM_PROMO_SAVE_PRICE) : 0.0,
                        discountQty = discountQty,
                        promotionId = item.CART_ITEM_PROMO_ISPROMO_APPLICABLE ? item.CART_ITEM_PROMO_ID ?? "" : null
                    });

                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Parses with double.TryParse and returns 0 when the text is null, empty or not a number.
        /// For example "2.5" gives 2.5 and "abc" gives 0.
        /// </summary>
        private double GetStringAsDouble(string value)
        {
            double dbl = 0;
            try
            {
                double valdouble;

                if (double.TryParse(value, out valdouble))
                {
                    dbl = valdouble;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

            return dbl;
        }


        /// <summary>
        /// Callback from the age verification popup. Both outcomes run RepeatMethod with the
        /// popup's result, so a refused check still searches, with IsAgeVerified set to false. The
        /// reference data argument is ignored.
        /// </summary>
        private async void AgeVerificationDetailsAsync(bool Isverify, ReferenceDataResult obj)
        {

            if (Isverify)
            {
                await RepeatMethod(Isverify);
            }
            else
            {
                await RepeatMethod(Isverify);
            }

        }

        /// <summary>
        /// Deletes a saved cart on the server after the user confirms. When the server returns at
        /// least one status entry, its first message is shown and the cart is removed locally.
        /// Either another cart is then checked and the list rebuilt, or the page switches to its
        /// empty state. Cancelling does nothing.
        /// </summary>
        private async void RemoveItemView(SaveCartModel param) 
        {
            try
            {

                var title = "Message";
                var message = "Are you sure you want to remove the saved cart?";
                var buttons = new string[] { "Yes", "Cancel" };

                var response = await DialogService.ShowConfirmAsync(message,title,buttons[0],buttons[1]);
                if (response)
                {
                    SaveCartRequestModel requestModel = new SaveCartRequestModel();
                    requestModel.products = null;
                    // Same endpoint as loading, with the delete action and the template id of the
                    // tapped cart. The product list and name are left empty.
                    requestModel.ActionType = Constants.SAVECART_DELETE;
                    requestModel.SaveCartId = param.templateID;
                    requestModel.TemplateName = "";
                    DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                    var result = await ApiManager.SaveCart(requestModel);

                    if (result.IsSuccessStatusCode)
                    {
                        var moreItemViewResponse = await ApiResponseDeserializer.GetResponseDeserialized<SaveCartResponseModel>(result);
                        DialogService.HideLoading();
                        if (moreItemViewResponse.isSuccess)
                        {

                            // The local list changes only when the server returns status entries.
                            // A success with an empty error list leaves the removed cart on
                            // screen.
                            var items = new ObservableCollection<ErrorResult>(moreItemViewResponse.result.errorList);

                            if (items.Count > 0)
                            {
                                await DialogService.ShowAlertAsync(items[0].statusMessage, "Message", "OK");
                                if (SaveCartList.Count > 0)
                                {
                                    
                                    SaveCartList.Remove(param);
                                }

                                if (SaveCartList.Count > 0)
                                {

                                    var ss = new ObservableCollection<SaveCartModel>(SaveCartList);
                                    // The checked cart stays checked; if none is checked, the first
                                    // cart is checked. The list is then rebuilt so the view refreshes.
                                    var firstobj = ss.FirstOrDefault(x => x.IsChecked) ?? ss[0];
                                    // Setting IsChecked on a cart that is already checked changes
                                    // nothing. This line only matters when the checked cart was
                                    // the one removed.
                                    firstobj.IsChecked = true;
                                    SaveCartList.Clear();

                                    // A new collection is assigned through the setter so the bound
                                    // list is notified as a whole.
                                    SaveCartList = new ObservableCollection<SaveCartModel>(ss);
                                }
                                else
                                {
                                    // With no carts left, the empty state shows and the continue
                                    // button hides.
                                    IsEmptyList = true;
                                    IsDisplayButton = false;


                                }
                            }




                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(moreItemViewResponse.Error.Message, "Message", "OK");
                        }
                    }
                    else 
                    {
                        DialogService.HideLoading();
                    }

                }
                
            }
            catch (Exception ex)
            {
                TrackError(ex);
                DialogService.HideLoading();
            }
        }




        private double GetValueDouble(string value)
        {
            double dbl = 0;
            try
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    dbl = 0;
                }
                else
                {
                    dbl = Convert.ToDouble(value);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            return dbl;
        }

        /// <summary>
        /// Opens the cart detail page, passing the tapped cart and the loaded order types. Those
        /// stay null if LoadOrderType has not succeeded.
        /// </summary>
        private async void CheckItemView(SaveCartModel param)
        {
            NavigationSaveCart navigationSaveCart = new NavigationSaveCart();
            navigationSaveCart.cartModel = param;
            navigationSaveCart.orderTypeModel = orderTypes;



            await NavigationService.NavigateToAsync<CartItemViewModel>(navigationSaveCart);

        }

        /// <summary>
        /// Makes the tapped cart the only checked one by comparing references. A cart that is not
        /// in SaveCartList unchecks all of them.
        /// </summary>
        private void CheckChanged(SaveCartModel param)
        {
            foreach (var item in SaveCartList)
            {
                if (item != param)
                    item.IsChecked = false;
                else
                    item.IsChecked = true;
            }
        }


        /// <summary>
        /// Loads the saved carts first and then the order types. An exception escaping either call
        /// is logged.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                await loadSaveCartAsync();

                await LoadOrderType();

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

        }


        /// <summary>
        /// Requests the saved carts with the view action and shows them. The first cart is checked
        /// so the continue command has a selection. An empty result shows the empty state, and a
        /// failed HTTP status leaves the list unchanged. The loader is hidden on every path.
        /// </summary>
        private async Task loadSaveCartAsync()
        {


            try
            {

                SaveCartRequestModel requestModel = new SaveCartRequestModel();
                requestModel.products = null;
                requestModel.ActionType = Constants.SAVECART_VIEW;
                requestModel.SaveCartId = "";
                requestModel.TemplateName = "";
               


                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var result = await ApiManager.SaveCart(requestModel);

                if (result.IsSuccessStatusCode)
                {
                    var moreItemViewResponse = await ApiResponseDeserializer.GetResponseDeserialized<ViewCartResponseModel>(result);
                    DialogService.HideLoading();
                    if (moreItemViewResponse.isSuccess)
                    {

                        // The inner result holds the cart list itself.
                        var items = new ObservableCollection<SaveCartModel>(moreItemViewResponse.result.result);

                        if (items.Count>0) 
                        {
                            items[0].IsChecked = true;
                        }
                        SaveCartList = items;
                        if (SaveCartList.Count > 0)
                        {
                            IsEmptyList = false;
                            IsDisplayButton = true;
                        }
                        else 
                        {
                            // IsDisplayButton is not changed here, so it keeps its previous value,
                            // which is false on a first load.
                            IsEmptyList = true;

                        }


                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(moreItemViewResponse.Error.Message, "Message", "OK");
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
        }

    }
}
