/*
 * Takes a saved list of cart items handed over by navigation and writes them into the local cart
 * table after checking them against the server. The flow runs as a chain: optional liquor age
 * check, a product search by item id, a popup for ids the search did not return, a validate-cart
 * call, popups for out-of-stock and holiday-unavailable items, then a delete-and-insert into the
 * cart repository and a reload of the cart. UnknownItems, SearchedOrderItems and HolidayItem carry
 * results from one step to the next. Popup callbacks resume the chain at the following step.
 * Initialize must run before ContinueAddToCartCommand, since ItemList and orderTypes come only
 * from the navigation data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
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
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorteZa.ShopingCart.ViewModel
{
    /// <summary>
    /// Several steps end by opening a popup and continue in an async void callback, so control
    /// leaves each async method once the popup is pushed and picks up again only when the shopper
    /// responds.
    /// </summary>
    public class CartItemViewModel : BaseViewModel
    {

        #region service initializations

        #region Repository
        /// <summary>
        /// AddToCart reads all rows from this repository, removes rows whose item id is being
        /// added, and inserts fresh rows. LoadCart then reads the table back.
        /// </summary>
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        /// <summary>
        /// Supplies the nexus product. Its id is stored in Settings.NexusItemId so SearchOrderItems
        /// can drop that product from search results.
        /// </summary>
        private readonly IProfileAndNexusService ProfileAndNexusService;
        #endregion
        #region deserializer
        /// <summary>
        /// Turns the HTTP responses from the search and validate-cart calls into typed response
        /// models.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        #endregion
        #endregion


        #region Private variables

        /// <summary>
        /// Rebuilt from scratch by LoadCart, with one checkout entry per stored cart row. It holds
        /// quantity, unit price and promotion discount in the shape the checkout request uses.
        /// </summary>
        private List<CartCheckoutProductAttributes> cartProducts = new List<CartCheckoutProductAttributes>();
        /// <summary>
        /// Holds the rows that LoadCart read on its last run.
        /// </summary>
        private List<CartItemsTable> cart = new List<CartItemsTable>();
        private ObservableCollection<ViewCartItem> itemList = new ObservableCollection<ViewCartItem>();
        /// <summary>
        /// Source items from navigation. Each item's itemId feeds the search request, and its
        /// quantity is matched back by id to set ItemQty on the search results. Replacing the
        /// collection raises a change notification. Changing its contents does not, through this
        /// setter.
        /// </summary>
        public ObservableCollection<ViewCartItem> ItemList
        {
            get { return itemList; }
            set
            {
                itemList = value;
                OnPropertyChanged("ItemList");
            }
        }
        private List<RepeatOrderItem> _unknownItems = new List<RepeatOrderItem>();
        private List<ItemsCategoryHomeModel> _searchedorderItems = new List<ItemsCategoryHomeModel>();
        private List<ItemsCategoryHomeModel> holidayItem = new List<ItemsCategoryHomeModel>();
        private ObservableCollection<ShoppingCartModel> cartItems = new ObservableCollection<ShoppingCartModel>();

        private string loadingImage;
        public string LoadingImage
        {
            get { return loadingImage; }
            set
            {
                loadingImage = value;
                OnPropertyChanged("LoadingImage");
            }
        }

        /// <summary>
        /// Filled by SearchOrderItems with numbered display lines for requested ids that the search
        /// did not return. When it is non-empty, RepeatMethod shows the unavailable popup before
        /// validation.
        /// </summary>
        public List<RepeatOrderItem> UnknownItems
        {
            get { return _unknownItems; }

            set
            {
                _unknownItems = value;
                OnPropertyChanged("UnknownItems");
            }
        }

        /// <summary>
        /// Replaced by each search. ValidateCartForRepeatOrder and ConfirmChangeCallback then
        /// remove items from it. Whatever remains is what AddToCart writes to the cart table.
        /// </summary>
        public List<ItemsCategoryHomeModel> SearchedOrderItems
        {
            get { return _searchedorderItems; }

            set
            {
                _searchedorderItems = value;
                OnPropertyChanged("SearchedOrderItems");
            }
        }

        /// <summary>
        /// Cleared at the start of each validation and refilled with items the server reports as
        /// unavailable for a holiday. When it is non-empty, UpdateCartWithNewItems routes through
        /// the holiday popup instead of adding directly.
        /// </summary>
        public List<ItemsCategoryHomeModel> HolidayItem
        {
            get { return holidayItem; }

            set
            {
                holidayItem = value;
                OnPropertyChanged("HolidayItem");
            }
        }

        /// <summary>
        /// LoadCart clears and refills this same collection instead of assigning a new one, so
        /// bound views see item add and remove events rather than a property change.
        /// </summary>
        public ObservableCollection<ShoppingCartModel> CartItems
        {
            get { return cartItems; }

            set
            {
                cartItems = value;
                OnPropertyChanged("CartItems");
            }
        }

        private ObservableCollection<ReferenceDataResult> orderTypes1;
        /// <summary>
        /// Order types passed in by navigation. GetOrderType picks the entry named "Pickup" or
        /// "Delivery" from it to fill the validate-cart request.
        /// </summary>
        public ObservableCollection<ReferenceDataResult> orderTypes
        {
            get { return orderTypes1; }
            set
            {
                orderTypes1 = value;
                OnPropertyChanged("orderTypes");
            }
        }
        /// <summary>
        /// Reassigned on every RepeatMethod run. When it is null, Settings.NexusItemId keeps
        /// whatever value it held before.
        /// </summary>
        public ItemsCategoryHomeModel nexusItem { get; set; }
        #endregion

        public ICommand ContinueAddToCartCommand { get; set; }

        #region constructor
        public CartItemViewModel(IApiResponseDeserializer _apiResponseDeserializer,
            IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository, IProfileAndNexusService profileAndNexusService)
        {
            #region Repository
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _CartItemsRepository;
            ProfileAndNexusService = profileAndNexusService;
            #endregion

            #region DataInitialization
            if (!string.IsNullOrEmpty(Settings.defaultItemThumbnail))
            {
                LoadingImage = Settings.defaultItemImage;
            }
            #endregion

            #region commands and event Handlers
            // The only entry point into the repeat-add chain. It starts at AddToCartFunction.
            ContinueAddToCartCommand = new Command(async () =>
           {
               await AddToCartFunction();
           });
            #endregion
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Only a NavigationSaveCart payload is used. Null or any other type leaves ItemList and
        /// orderTypes unchanged. Exceptions while copying, such as a missing cartModel, are logged,
        /// and a completed task is still returned.
        /// </summary>
        public override Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    var navigation_Model = navigationData as NavigationSaveCart;
                    if (navigation_Model != null)
                    {
                        // Copies the items into a new collection, so later changes to the
                        // navigation model's list do not affect ItemList.
                        ItemList = new ObservableCollection<ViewCartItem>(navigation_Model.cartModel.itemList);
                        orderTypes = navigation_Model.orderTypeModel;
                    }
                }
            }
            catch (Exception e)
            {
                TrackError(e);

            }
            return Task.CompletedTask;
        }
        #endregion

        #region AddToCartFunction
        /// <summary>
        /// An empty ItemList does nothing. The age popup appears only when at least one item is
        /// liquor and TimeService.checkCurrentTime() returns true. Every other path searches
        /// straight away with the age-verified flag set to false.
        /// </summary>
        private async Task AddToCartFunction()
        {
            if (ItemList.Count > 0)
            {
                if (ItemList.Any(cus => cus.isLiquorAvailable == true))
                {
                    if (TimeService.checkCurrentTime())
                    {
                        // The popup reports its result through AgeVerificationDetailsAsync. The
                        // search does not start until the shopper answers.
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
        /// Popup callback, so it is async void and its exceptions are not returned to any caller.
        /// The verification result is passed on as the IsAgeVerified value of the search request.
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
        #endregion

        #region RepeatMethod
        /// <summary>
        /// The nexus product is fetched before searching because SearchOrderItems reads
        /// Settings.NexusItemId to strip that product from the results. Validation then runs on the
        /// remaining items, either directly or after the unavailable popup is dismissed.
        /// </summary>
        private async Task RepeatMethod(bool isVerification)
        {
            nexusItem = await ProfileAndNexusService.GetNexusProductAsync();
            if (nexusItem != null)
            {
                Settings.NexusItemId = nexusItem.ItemId;
            }
            await SearchOrderItems(isVerification);
            if (UnknownItems.Count > 0)
            {
                if (UnknownItems.Count > 0)
                {
                    var title = "Some Products Unavailable";
                    var Message = "Sorry, the following items are unavailable.";
                    ObservableCollection<RepeatOrderItem> items = new ObservableCollection<RepeatOrderItem>(UnknownItems);
                    // The popup lists the numbered names built in SearchOrderItems. Its callback
                    // continues validation with only the items the search did return.
                    await PopupNavigation.Instance.PushAsync(new RepeatOrderUnavailablePopup(items, UnknownItemCallback, Message, title), true);
                }
            }
            else
            {
                await ValidateCartForRepeatOrder(SearchedOrderItems);
            }
        }

        /// <summary>
        /// Resumes the chain after the unavailable popup, using the SearchedOrderItems left by the
        /// search.
        /// </summary>
        private async void UnknownItemCallback()
        {
            await ValidateCartForRepeatOrder(SearchedOrderItems);
        }
        #endregion

        #region ValidateCartForRepeatOrder
        /// <summary>
        /// Posts orderItems to the validate-cart API. A success response adds items straight away.
        /// Item errors sort items into removal or the holiday list. Any other failure shows the
        /// server's message. A non-success HTTP status hides the loader and stops without a
        /// message. Exceptions, including those thrown while building the request, hide the loader
        /// and are logged.
        /// </summary>
        public async Task ValidateCartForRepeatOrder(List<ItemsCategoryHomeModel> orderItems)
        {
            List<RepeatOrderItem> items = null;
            if (HolidayItem.Count > 0)
            {
                // Cleared so the holiday list reflects only this validation run, not an earlier
                // one.
                HolidayItem.Clear();
            }

            try
            {
                // The loader is shown before the request is built, so an exception from
                // GetValidateCartRequest or GetOrderType still reaches the catch that hides it.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                ValidateCartRequestModel requestModel = GetValidateCartRequest(orderItems);
                HttpResponseMessage responseMessage = await ApiManager.ValidateCart(requestModel);
                if (responseMessage.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    ValidateCartResponseModel cartResponse = await ApiResponseDeserializer.GetResponseDeserialized<ValidateCartResponseModel>(responseMessage);
                    // With no errors nothing needs removing. HolidayItem was just cleared, so
                    // UpdateCartWithNewItems goes straight to AddToCart.
                    if (cartResponse.isSuccess)
                    {
                        DialogService.HideLoading();
                        await UpdateCartWithNewItems();
                        return;
                    }
                    if (cartResponse.itemError != null && cartResponse.itemError.Count > 0)
                    {
                        items = new List<RepeatOrderItem>();
                        // Counts only out-of-stock and not-available errors, so the listed items
                        // are numbered 1, 2, and so on. For errors [OutOfStock A,
                        // ItemHolidayUnavailability B, ItemNotAvailable C], A gets index 1 and C
                        // gets index 2.
                        var count = 0;
                        foreach (CartItemError itemError in cartResponse.itemError)
                        {
                            // Out-of-stock and unavailable items are listed for the shopper and
                            // removed from SearchedOrderItems, so AddToCart does not write them.
                            if (itemError.exceptionType == "OutOfStock" || itemError.exceptionType == "ItemNotAvailable")
                            {
                                count++;
                                // Error ids that match no requested item give null here and are
                                // skipped, so they neither appear in the popup nor change
                                // SearchedOrderItems.
                                ItemsCategoryHomeModel item = orderItems.Where(c => c.ItemId == itemError.itemId).FirstOrDefault();

                                if (item != null)
                                {
                                    var itemUnit = "";
                                    // Only the "NO" measure gets a unit word. For example, an item
                                    // named Milk with DisplayAddQty "2" becomes "Milk - 2 Items",
                                    // while other measures end with a trailing space and no unit.
                                    if (item.ItemUnitMesure == "NO")
                                    {
                                        itemUnit = "Items";
                                    }
                                    var itemQtyMetrix = itemUnit;
                                    var concatString = item.ItemName + " - " + item.DisplayAddQty + " " + itemQtyMetrix;
                                    items.Add(new RepeatOrderItem() { Item = item.ItemName, ItemIndex = count, ConcatString = concatString });
                                    // Both callers pass SearchedOrderItems itself as orderItems,
                                    // so this also removes the item from the list this method is
                                    // looking up in.
                                    SearchedOrderItems.Remove(item);
                                }
                            }
                            if (itemError.exceptionType == "ItemHolidayUnavailability")
                            {
                                // Holiday items stay in SearchedOrderItems. They are removed only
                                // if the shopper confirms in the holiday popup shown by
                                // UpdateCartWithNewItems.
                                ItemsCategoryHomeModel items1 = orderItems.Where(c => c.ItemId == itemError.itemId).FirstOrDefault();
                                HolidayItem.Add(items1);
                            }
                        }
                        var address = string.Empty;
                        // Picks the wording of the popup message from the same delivery option
                        // that chose storeId or deliveryAddressId in the request.
                        if (Settings.deliveryOptionFlag.Equals("Pickup"))
                        {
                            address = "pickup store";
                        }
                        else
                        {
                            address = "delivery location";
                        }
                        // Out-of-stock items are shown first, and the popup callback continues to
                        // UpdateCartWithNewItems. When only holiday errors occurred, the chain
                        // continues without this popup.
                        if (items.Count > 0)
                        {
                            var title = "Items Unavailable";
                            var Message = "Sorry, the following items are unavailable in the selected " + address + ".";
                            ObservableCollection<RepeatOrderItem> items1 = new ObservableCollection<RepeatOrderItem>(items);
                            await PopupNavigation.Instance.PushAsync(new RepeatOrderUnavailablePopup(items1, UpdateCartCallback, Message, title), true);
                        }
                        else
                        {
                            await UpdateCartWithNewItems();
                        }
                    }
                    else
                    {
                        // Reached when isSuccess is false and there are no item errors. The loader
                        // was already hidden after the HTTP success check.
                        await DialogService.ShowAlertAsync(cartResponse.error.Message, "Message", "OK");
                        return;
                    }
                }
                else
                {
                    DialogService.HideLoading();
                    return;
                }
            }
            catch (Exception e)
            {
                DialogService.HideLoading();
                TrackError(e);
            }
        }

        /// <summary>
        /// Resumes after the unavailable-items popup, using the SearchedOrderItems left after
        /// out-of-stock items were removed.
        /// </summary>
        private async void UpdateCartCallback()
        {
            await UpdateCartWithNewItems();
        }

        /// <summary>
        /// Does nothing when no searched items remain. When holiday items exist, it builds a
        /// numbered list for the holiday popup, and ConfirmChangeCallback finishes the add.
        /// Otherwise it adds every remaining searched item.
        /// </summary>
        private async Task UpdateCartWithNewItems()
        {
            try
            {
                if (SearchedOrderItems != null && SearchedOrderItems.Count > 0)
                {
                    if (HolidayItem.Count > 0)
                    {
                        var changeOrderItems = new List<OutletChangeItemModel>();
                        var Count = 0;
                        foreach (ItemsCategoryHomeModel item in HolidayItem)
                        {
                            Count++;
                            string itemUnit = "";
                            if (item.ItemUnitMesure == "NO")
                            {
                                itemUnit = "Items";
                            }
                            var itemQtyMetrix = itemUnit;
                            // For example, Count 1, ItemName Bread, DisplayAddQty "2" and measure
                            // "NO" give "1) Bread - 2Items". Other measures give "1) Bread - 2"
                            // with no unit.
                            var concatString = string.Format("{0}) {1} - {2}{3}", Count, item.ItemName, item.DisplayAddQty, itemQtyMetrix);
                            // ItemCode carries the item id so ConfirmChangeCallback can find the
                            // matching searched item again.
                            changeOrderItems.Add(new OutletChangeItemModel() { ItemCode = item.ItemId, Item = item.ItemName, ItemIndex = Count, ConcatString = concatString });
                        }
                        if (changeOrderItems.Count > 0)
                        {
                            // Only ConfirmChangeCallback is supplied; the other two popup
                            // arguments are null. Until the shopper responds, nothing is written
                            // to the cart.
                            await PopupNavigation.Instance.PushAsync(new HolidayNotSellingItems(changeOrderItems, null, null, ConfirmChangeCallback), true);
                        }
                    }
                    else
                    {
                        await AddToCart(SearchedOrderItems);
                    }
                }

            }
            catch (Exception)
            {

            }

        }
        #region ConfirmChangeCallback
        /// <summary>
        /// Removes each item the popup returns from SearchedOrderItems by matching ItemCode to
        /// ItemId, then adds what remains. Single throws if an id is absent or appears twice, and
        /// because this is async void that exception is not returned to any caller. An empty change
        /// list adds nothing at all.
        /// </summary>
        private async void ConfirmChangeCallback(List<OutletChangeItemModel> _changeItems, List<ErrorItems> _errorItems, List<PromotionModel> _promotionsItem)
        {
            if (_changeItems.Count > 0)
            {
                foreach (OutletChangeItemModel itm in _changeItems)
                {
                    ItemsCategoryHomeModel item = SearchedOrderItems.Single(r => r.ItemId == itm.ItemCode);
                    SearchedOrderItems.Remove(item);
                }
                await AddToCart(SearchedOrderItems);
            }
        }
        #endregion
        #endregion

        #region AddToCart
        /// <summary>
        /// Acts as a replace-by-id. Every stored row whose item id is in orderItems is removed,
        /// then one new row is inserted per order item. An item already in the cart therefore ends
        /// up with the repeated quantity, not a sum. The cart is then reloaded and the success
        /// popup shown.
        /// </summary>
        private async Task AddToCart(List<ItemsCategoryHomeModel> orderItems)
        {
            try
            {
                // The repository returns an untyped object. It is cast to a list of cart rows, and
                // null is treated as an empty cart.
                object result = await CartItemsRepository.GetAllRecords();

                List<CartItemsTable> currentCartItemsAsList;

                if (result != null)
                {
                    currentCartItemsAsList = (List<CartItemsTable>)result;
                }
                else
                {
                    currentCartItemsAsList = new List<CartItemsTable>();
                }

                // The removal pass is skipped when the cart is empty. With no stored rows there is
                // nothing to remove.
                if (currentCartItemsAsList != null && orderItems != null && currentCartItemsAsList.Count > 0)
                {
                    foreach (ItemsCategoryHomeModel orderItem in orderItems)
                    {
                        foreach (CartItemsTable items in currentCartItemsAsList)
                        {
                            if (orderItem.ItemId == items.ITEM_ID)
                            {
                                // The remove call is given a model holding only the item code and
                                // name. Those are the only values that identify the row here.
                                ShoppingCartModel model = new ShoppingCartModel() { ItemCode = orderItem.ItemId, ItemName = orderItem.ItemName };
                                await CartItemsRepository.RemoveRecord(model);
                            }
                        }
                    }
                }
                foreach (ItemsCategoryHomeModel orderItem in orderItems)
                {
                    // ItemPrice holds display text built in Search (default currency, a space,
                    // then the amount in N2 format). It goes through PriceHelper to be stored as a
                    // number. Blank names, weights and discount labels are stored as empty
                    // strings. CART_ADDEDTIME is local time.
                    CartItemsTable cartItemsTable = new CartItemsTable()
                    {
                        ITEM_ID = orderItem.ItemId,
                        ITEM_NAME = string.IsNullOrEmpty(orderItem.ItemName) ? "" : orderItem.ItemName,
                        CART_ITEM_QTY = orderItem.ItemQty,
                        CART_ADDEDTIME = DateTime.Now,
                        CART_ITEM_PRICE = PriceHelper.GetValueDouble(PriceHelper.ExtractPrice(orderItem.ItemPrice)),
                        CART_ITEM_WEIGHT = string.IsNullOrEmpty(orderItem.ItemWeight) ? "" : orderItem.ItemWeight,
                        CART_ITEM_DISCOUNTED_PRICE = PriceHelper.GetValueDouble(PriceHelper.ExtractPrice(orderItem.ItemDiscountedPrice)),
                        CART_ITEM_DISCOUNTLBL = string.IsNullOrEmpty(orderItem.ItemDiscountLbl) ? "" : orderItem.ItemDiscountLbl,
                        CART_ITEM_UNIT_VALIDATION = orderItem.ItemUnitValidation,
                        CART_ITEM_SLAB_QTY = orderItem.ItemSlab,
                        CART_ITEM_AVAILABLE_STOCK = orderItem.AvailableStock,
                        CART_ITEM_QTY_METRIX = orderItem.ItemUnitMesure,
                        ITEM_MIN_PER_ORDER = orderItem.ItemMinPerOrder,
                        ITEM_BASE_QTY = orderItem.BaseQty,
                        ISLIQUOR_AVAILABLE = orderItem.IsLiquorAvailable,
                        LIQUOR_TYPE = orderItem.LiquorType,
                        ITEM_SIZE = orderItem.itmUnit,
                        CART_ITEM_PROMO_LABEL = orderItem.PromotionLable,
                        CART_ITEM_PROMO_DISCOUNT_TYPE = orderItem.DiscountType,
                        CART_ITEM_PROMO_PRICE = orderItem.PromotionPrice,
                        CART_ITEM_PROMO_SAVE_PRICE = orderItem.SavePrice,
                        CART_ITEM_PROMO_CURRENCY = orderItem.Currency,
                        CART_ITEM_PROMO_PERCENTAGE = orderItem.PromotionPercentage,
                        CART_ITEM_PROMO_ISPROMO_APPLICABLE = orderItem.IsPromotionApplicable,
                        CART_ITEM_PROMO_ID = orderItem.PromotionId,
                        CART_ITEM_PROMO_CODE = orderItem.PromotionCode,
                        CART_ITEM_PROMO_NAME = orderItem.PromotionName,
                        CART_ITEM_PROMO_MESSAGE = orderItem.PromotionMessage,
                        CART_ITEM_PROMO_MAX_QNTY = orderItem.MaxPromoQnty,
                        CART_ITEM_PROMO_MIN_QNTY = orderItem.MinPromoQnty
                    };

                    // Rows are inserted one at a time, each awaited. If one insert throws, the
                    // rows inserted before it stay and the rest are skipped.
                    await CartItemsRepository.InsertRecord(cartItemsTable);
                }
                // The cart is reloaded before the success popup, so CartItems already shows the
                // new rows when the popup appears.
                await LoadCart();
                await PopupNavigation.Instance.PushAsync(new RepeatOrderSuccessPopup(""), true);
            }
            catch (Exception e)
            {
                TrackError(e);
            }
        }
        #endregion

        #region LoadCart
        /// <summary>
        /// Rebuilds cart, cartProducts and CartItems from every stored row, building each promotion
        /// message and discount label along the way. Exceptions are logged and rethrown. When
        /// called from AddToCart, that catch logs the error again and the success popup is not
        /// shown.
        /// </summary>
        private async Task LoadCart()
        {
            try
            {
                List<CartItemsTable> cartItems = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
                cart = cartItems;
                cartProducts = new List<CartCheckoutProductAttributes>();
                CartItems.Clear();
                foreach (var ct in cartItems)
                {
                    string message = null;
                    string discountLbl = null;
                    // A promotion message is built only when the promotion applies and has a
                    // discount type. Otherwise the message and label are both empty strings.
                    if (ct.CART_ITEM_PROMO_ISPROMO_APPLICABLE && !string.IsNullOrEmpty(ct.CART_ITEM_PROMO_DISCOUNT_TYPE))
                    {
                        if ((ct.CART_ITEM_PROMO_DISCOUNT_TYPE == "%"))
                        {
                            // CART_ITEM_PROMO_PRICE already carries the currency prefix added in
                            // Search. Only the original price gets the currency added here. A
                            // stored percentage of "15.7" is floored to give the label "15% ".
                            message = "Now " + ct.CART_ITEM_PROMO_PRICE + ", Was " + Settings.DefaultCurrency + " " + ct.CART_ITEM_PRICE.ToString("N2");
                            discountLbl = Math.Floor(double.Parse(ct.CART_ITEM_PROMO_PERCENTAGE)).ToString() + "% ";

                        }
                        else
                        {
                            // For a discount type other than "%", the message adds a Save amount
                            // and leaves the percentage label empty.
                            message = "Now " + ct.CART_ITEM_PROMO_PRICE + ", Was " + Settings.DefaultCurrency + " " + ct.CART_ITEM_PRICE.ToString("N2") + ", Save " + Settings.DefaultCurrency + " " + ct.CART_ITEM_PROMO_SAVE_PRICE;
                            discountLbl = "";

                        }

                    }
                    else
                    {
                        message = "";
                        discountLbl = "";
                    }

                    // Rows with the "NO" measure display " Item(s)"; any other measure is shown
                    // after a leading space. ItemDisplayQty converts the stored quantity through
                    // WeightCalService using the minimum per order and the slab.
                    CartItems.Add(new ShoppingCartModel()
                    {
                        ItemCode = ct.ITEM_ID,
                        ItemName = ct.ITEM_NAME,
                        ItemPrice = ct.CART_ITEM_PRICE,
                        ItemQty = ct.CART_ITEM_QTY,
                        ItemDiscountedPrice = ct.CART_ITEM_DISCOUNTED_PRICE,
                        ItemDiscountLbl = ct.CART_ITEM_DISCOUNTLBL,
                        ItemWeight = ct.CART_ITEM_WEIGHT,
                        ItemUnitValidation = ct.CART_ITEM_UNIT_VALIDATION,
                        ItemDisplayQty = WeightCalService.WeightCalculation(ct.ITEM_MIN_PER_ORDER, ct.CART_ITEM_SLAB_QTY, ct.CART_ITEM_QTY),
                        ItemDisplayQtyMetrix = ct.CART_ITEM_QTY_METRIX == "NO" ? " Item(s)" : " " + ct.CART_ITEM_QTY_METRIX,
                        ItemSlabQty = ct.CART_ITEM_SLAB_QTY,
                        PromotionLable = ct.CART_ITEM_PROMO_LABEL,
                        DiscountType = ct.CART_ITEM_PROMO_DISCOUNT_TYPE,
                        PromotionPrice = ct.CART_ITEM_PROMO_PRICE,
                        Currency = ct.CART_ITEM_PROMO_CURRENCY,
                        SavePrice = ct.CART_ITEM_PROMO_SAVE_PRICE,
                        PromotionPercentage = string.IsNullOrEmpty(ct.CART_ITEM_PROMO_PERCENTAGE) ? "0" : Math.Floor(double.Parse(ct.CART_ITEM_PROMO_PERCENTAGE)).ToString(),
                        IsPromotionApplicable = ct.CART_ITEM_PROMO_ISPROMO_APPLICABLE,
                        PromotionId = ct.CART_ITEM_PROMO_ID,
                        PromotionCode = ct.CART_ITEM_PROMO_CODE,
                        PromotionName = ct.CART_ITEM_PROMO_NAME,
                        DisplayPercentage = discountLbl,
                        PromotionMessage = message,
                        MaxPromoQnty = ct.CART_ITEM_PROMO_MAX_QNTY,
                        MinPromoQnty = ct.CART_ITEM_PROMO_MIN_QNTY,
                        BaseQty = ct.ITEM_BASE_QTY,
                        ItemMinPerOrder = ct.ITEM_MIN_PER_ORDER,
                        ItemAvailableStock = ct.CART_ITEM_AVAILABLE_STOCK,
                        IsLiquorAvailable = ct.ISLIQUOR_AVAILABLE,
                        LiquorType = ct.LIQUOR_TYPE,
                        ItmUnit = ct.ITEM_SIZE
                    });

                    // The discount quantity is computed from the stored row, using the same helper
                    // that GetValidateCartRequest applies to search results.
                    double discountQty = Calculations.CalculateDiscountQty(ct);

                    // The discount comes from the save price only while the promotion applies, and
                    // is 0 otherwise. promotionId is an empty string when the promotion applies
                    // but has no id, and null when it does not apply.
                    cartProducts.Add(new CartCheckoutProductAttributes
                    {
                        id = ct.ITEM_ID,
                        qty = WeightCalService.WeightCalculation(ct.ITEM_MIN_PER_ORDER, ct.CART_ITEM_SLAB_QTY, ct.CART_ITEM_QTY),
                        unitPrice = ct.CART_ITEM_PRICE,
                        discount = ct.CART_ITEM_PROMO_ISPROMO_APPLICABLE ? GetValueDouble(ct.CART_ITEM_PROMO_SAVE_PRICE) : 0,
                        discountQty = discountQty,
                        promotionId = ct.CART_ITEM_PROMO_ISPROMO_APPLICABLE ? (ct.CART_ITEM_PROMO_ID ?? "") : null
                    });
                }
            }
            catch (Exception e)
            {
                TrackError(e);
                throw e;
            }

        }
        #endregion

        #region GetValidateCartRequest
        /// <summary>
        /// Builds the validate-cart request from the searched items, in the same shape LoadCart
        /// uses for CartCheckoutProductAttributes.
        /// </summary>
        private ValidateCartRequestModel GetValidateCartRequest(List<ItemsCategoryHomeModel> orderItems)
        {
            try
            {
                // This local list hides the field of the same name, so building a request never
                // touches the cartProducts that LoadCart filled.
                List<CartCheckoutProductAttributes> cartProducts = new List<CartCheckoutProductAttributes>();
                foreach (ItemsCategoryHomeModel orderItem in orderItems)
                {
                    double discountQty = Calculations.CalculateDiscountQty(orderItem);
                    cartProducts.Add(new CartCheckoutProductAttributes
                    {
                        qty = WeightCalService.WeightCalculation(orderItem.ItemMinPerOrder, orderItem.ItemSlab, orderItem.ItemQty),
                        id = orderItem.ItemId,
                        isLiquor = orderItem.IsLiquorAvailable,
                        discount = GetStringAsDouble(orderItem.SavePrice),
                        discountQty = discountQty,
                        unitPrice = Convert.ToDouble((string.IsNullOrEmpty(orderItem.ItemPrice) ? "0" : orderItem.ItemPrice)
                        .Replace(Constants.DEFAULT_CURRENCY, "").Replace(" ", "")),
                        promotionId = orderItem.PromotionId
                    });
                }

                ValidateCartRequestModel validateCartRequestModel = new ValidateCartRequestModel();
                // GetOrderType returns null when orderTypes is empty or has no entry with the
                // matching name. Reading id then throws, and that exception reaches the catch in
                // ValidateCartForRepeatOrder.
                validateCartRequestModel.orderTypeId = GetOrderType().id;
                validateCartRequestModel.timeSlot = "";
                validateCartRequestModel.orderDate = DateTime.Now;
                validateCartRequestModel.clientId = Constants.CLIENT_ID;
                validateCartRequestModel.deviceId = Constants.DEVICE_ID;
                validateCartRequestModel.deviceType = Constants.DEVICE_TYPE;
                validateCartRequestModel.products = cartProducts;
                // The birthday is sent only when both TimeService checks return true. Otherwise
                // the field is an empty string.
                validateCartRequestModel.DateOfBirth = TimeService.checkCreateDate() && TimeService.checkCurrentTime() ? Settings.BirthdayDetail : "";
                // Exactly one of storeId and deliveryAddressId is filled, chosen by the delivery
                // option; the other is sent as an empty string.
                if (Settings.deliveryOptionFlag.Equals("Pickup"))
                {
                    validateCartRequestModel.storeId = Settings.outletIdFlag;
                    validateCartRequestModel.deliveryAddressId = "";
                }
                else
                {
                    validateCartRequestModel.storeId = "";
                    validateCartRequestModel.deliveryAddressId = Settings.deliveryAddressIdFlag;
                }

                return validateCartRequestModel;
            }
            catch (Exception e)
            {
                TrackError(e);
                throw e;

            }

        }
        #endregion

        #region GetOrderType
        /// <summary>
        /// The name must be exactly "Pickup" or "Delivery". Returns null when orderTypes is null or
        /// empty, or when no entry matches.
        /// </summary>
        private ReferenceDataResult GetOrderType()
        {
            try
            {
                if (orderTypes != null && orderTypes.Count > 0)
                {
                    return Settings.deliveryOptionFlag.Equals("Pickup") ? orderTypes.Where(ot => ot.name == "Pickup").FirstOrDefault() : orderTypes.Where(ot => ot.name == "Delivery").FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                TrackError(e);
                throw e;
            }
            return null;
        }
        #endregion

        #region GetStringAsDouble
        /// <summary>
        /// TryParse does not throw on null or malformed text. It leaves the result at 0, so "abc"
        /// and null both give 0.
        /// </summary>
        private double GetStringAsDouble(string value)
        {
            double val = 0;
            try
            {
                if (double.TryParse(value, out double values))
                {
                    val = values;
                }
            }
            catch (Exception e)
            {
                TrackError(e);
            }
            return val;
        }
        #endregion

        #region SearchOrderItems
        /// <summary>
        /// Clears the previous results, collects every ItemList id in order, searches for them,
        /// drops the nexus product, and lists the requested items that did not come back. On a
        /// failed search the result is empty, so every requested item ends up listed as unknown.
        /// </summary>
        private async Task SearchOrderItems(bool IsVerify)
        {
            if (UnknownItems.Count > 0)
            {
                UnknownItems.Clear();
            }

            SearchedOrderItems.Clear();
            List<string> orderItemIds = new List<string>();
            foreach (var item in ItemList)
            {
                orderItemIds.Add(item.itemId);
            }
            List<ItemsCategoryHomeModel> items = await Search(orderItemIds, IsVerify);

            // Removes the nexus product when it is among the results. If that id was also in
            // ItemList, the comparison below then lists it as unknown.
            if ((Settings.NexusItemId != null) && (Settings.NexusItemId != string.Empty))
            {
                var nexusItem = items.Where(it => it.ItemId == Settings.NexusItemId).FirstOrDefault();
                if (nexusItem != null)
                {
                    items.Remove(nexusItem);
                }
            }

            SearchedOrderItems = items;
            // Unknown items are listed only when fewer results came back than ids were sent. Each
            // ItemList entry whose id has no match in the results is listed.
            if (orderItemIds.Count > SearchedOrderItems.Count)
            {
                var unKownItems = ItemList.Where(item => !SearchedOrderItems.Any(e => item.itemId == e.ItemId));

                var counter = 0;
                foreach (ViewCartItem item in unKownItems)
                {
                    counter++;
                    // For example, counter 2 and item name Eggs give "2) Eggs".
                    string displayItem = string.Format("{0}{1}{2}{3}", counter, ")", " ", item.itemName);
                    UnknownItems.Add(new RepeatOrderItem() { ItemIndex = counter, ConcatString = displayItem });
                }
            }
        }
        #endregion

        #region GetDisplayAddQty
        /// <summary>
        /// The result depends on ItemWeight. The default unit label gives the bare calculated
        /// quantity. A weight containing the unit measure gives the quantity followed by that
        /// measure, so a result of 3 with measure "kg" gives "3kg". Anything else gives "0".
        /// Exceptions are logged and rethrown into Search, whose catch returns the items built so
        /// far.
        /// </summary>
        private string GetDisplayAddQty(ItemsCategoryHomeModel obj)
        {
            try
            {
                string display = "0";
                var weightCalculation = WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemQty);
                if (obj.ItemWeight == Constants.DEFAULT_UNIT_LABEL)
                {
                    display = weightCalculation.ToString();

                }
                else if (obj.ItemWeight.Contains(obj.ItemUnitMesure))
                {
                    display = weightCalculation.ToString() + obj.ItemUnitMesure;
                }
                return display;
            }
            catch (Exception e)
            {
                TrackError(e);
                throw e;
            }
        }
        #endregion

        #region Search
        /// <summary>
        /// Returns an empty list, or the items built before an exception, when the HTTP status
        /// fails, the response reports failure, or anything throws. The store or address is chosen
        /// by Settings.pickupFlag.
        /// </summary>
        private async Task<List<ItemsCategoryHomeModel>> Search(List<string> itemIds, bool IsVerify)
        {
            var listItems = new List<ItemsCategoryHomeModel>();
            try
            {
                SearchRequestParamModel searchRequestParamModel = new SearchRequestParamModel();
                if (Settings.pickupFlag)
                {
                    searchRequestParamModel.deliveryAddressId = "";
                    searchRequestParamModel.storeId = Settings.outletIdFlag;
                }
                else
                {
                    searchRequestParamModel.deliveryAddressId = Settings.deliveryAddressIdFlag;
                    searchRequestParamModel.storeId = "";
                }

                searchRequestParamModel.freeText = "";
                searchRequestParamModel.pageNo = 0;
                // A single page of 10000 results, starting at page 0, is meant to hold every
                // requested id in one response.
                searchRequestParamModel.pageSize = 10000;
                searchRequestParamModel.itemIds = itemIds;
                // Carries the age-verification answer so the server can decide whether to return
                // liquor items.
                searchRequestParamModel.IsAgeVerified = IsVerify;

                SearchRequestModel searchRequestModel = new SearchRequestModel();
                searchRequestModel.type = Constants.SEARCH_PRODUCTS;
                searchRequestModel.parameters = searchRequestParamModel;
                searchRequestModel.clientId = Constants.CLIENT_ID;
                searchRequestModel.deviceId = Constants.DEVICE_ID;
                searchRequestModel.deviceType = Device.RuntimePlatform;
                searchRequestModel.AppInfo = AppInfo.Version.ToString();

                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                HttpResponseMessage response = await ApiManager.SearchItems(searchRequestModel);
                if (response.IsSuccessStatusCode)
                {
                    SearchResponse searchResponse = await ApiResponseDeserializer.GetResponseDeserialized<SearchResponse>(response);
                    DialogService.HideLoading();
                    if (searchResponse.isSuccess)
                    {
                        foreach (SearchResult item in searchResponse.result)
                        {
                            var homeModel = new ItemsCategoryHomeModel();
                            // Quantity is taken from the ItemList entry with the same id and
                            // converted to a click count using minPerOrder and slab. Without a
                            // match, ItemQty keeps its default value.
                            foreach (ViewCartItem items in ItemList)
                            {
                                if (items.itemId == item.id)
                                {
                                    homeModel.ItemQty = WeightCalService.ItemClickCount(items.quantity, item.minPerOrder, item.slab);
                                }
                            }
                            homeModel.ItemId = item.id;
                            // A measure other than "NO" gives a weight such as "500g" from base
                            // quantity plus measure. "NO" gives the default unit label.
                            // GetDisplayAddQty relies on this to choose its format.
                            if (!item.unitMeasure.Equals("NO"))
                            {
                                homeModel.ItemWeight = item.baseQty.ToString() + item.unitMeasure;
                            }
                            else
                            {
                                homeModel.ItemWeight = Constants.DEFAULT_UNIT_LABEL;
                            }
                            homeModel.ItemImage = item.thumbnail;
                            homeModel.ItemName = item.name;
                            // The price is stored as display text. GetValidateCartRequest and
                            // AddToCart later strip it back to a number.
                            homeModel.ItemPrice = Settings.DefaultCurrency + " " + item.pricePerUnit.ToString("N2");
                            homeModel.ItemDescription = item.description;
                            homeModel.ItemImages = item.image;
                            homeModel.ItemUnitValidation = item.maxPerOrder;
                            homeModel.ItemDiscountedPrice = "";
                            homeModel.ItemId = item.id;
                            homeModel.ItemSlab = item.slab;
                            homeModel.ItemUnitMesure = item.unitMeasure;
                            homeModel.totalItemCount = item.totalItemCount;
                            homeModel.ItemMinPerOrder = item.minPerOrder;
                            homeModel.BaseQty = item.baseQty;
                            homeModel.AvailableStock = item.availableStock;
                            // This must run after the weight, measure, slab, minimum per order and
                            // quantity are set, because GetDisplayAddQty reads all of them.
                            homeModel.DisplayAddQty = GetDisplayAddQty(homeModel);
                            homeModel.IsLiquorAvailable = item.isLiquorAvailable;
                            homeModel.LiquorType = item.liquorType;
                            homeModel.itmUnit = item.itmUnit;

                            // Only the first promotion in the list is used; any others are
                            // ignored.
                            if (item.promotions.Count > 0)
                            {
                                homeModel.PromotionLable = item.promotions[0].promotionLable;
                                homeModel.DiscountType = item.promotions[0].discountType;
                                homeModel.PromotionPrice = string.IsNullOrEmpty(item.promotions[0].promotionPrice) ? "" : Settings.DefaultCurrency + " " + item.promotions[0].promotionPrice;
                                homeModel.SavePrice = item.promotions[0].savePrice;
                                homeModel.Currency = item.promotions[0].currency;
                                // The percentage is floored to a whole number: "12.9" becomes
                                // "12", and an empty value becomes "0".
                                homeModel.PromotionPercentage = string.IsNullOrEmpty(item.promotions[0].promotionPercentage) ? "0" : Math.Floor(double.Parse(item.promotions[0].promotionPercentage)).ToString();
                                homeModel.IsPromotionApplicable = item.promotions[0].isPromotionApplicable;
                                homeModel.PromotionId = item.promotions[0].promotionId;
                                homeModel.PromotionCode = item.promotions[0].promotionCode;
                                homeModel.PromotionName = item.promotions[0].promotionName;
                                homeModel.MaxPromoQnty = item.promotions[0].maxPromoQnty;
                                homeModel.MinPromoQnty = item.promotions[0].minPromoQnty;
                                if (homeModel.IsPromotionApplicable && !string.IsNullOrEmpty(homeModel.DiscountType))
                                {
                                    if (homeModel.DiscountType == "%")
                                    {
                                        homeModel.PromotionMessage = "Now " + homeModel.PromotionPrice + ", Was " + homeModel.ItemPrice;
                                        homeModel.ItemDiscountLbl = homeModel.PromotionPercentage + "% ";
                                    }
                                    else
                                    {
                                        homeModel.PromotionMessage = "Now " + homeModel.PromotionPrice + ", Was " + homeModel.ItemPrice + ", Save " +
                                         Settings.DefaultCurrency + " " + homeModel.SavePrice;
                                        homeModel.ItemDiscountLbl = "";
                                    }

                                }
                                else
                                {
                                    // When the promotion does not apply, or has no discount type,
                                    // the server's own promotion message is shown unchanged.
                                    homeModel.PromotionMessage = item.promotions[0].promotionMessage;
                                    homeModel.ItemDiscountLbl = "";
                                }

                            }

                            // An item counts as available only when its stock is above zero.
                            homeModel.IsItemAvailable = item.availableStock > 0;
                            homeModel.AvailableStock = item.availableStock;
                            listItems.Add(homeModel);
                        }
                    }
                    else
                    {
                        // On a failed search the list stays empty. SearchOrderItems then lists
                        // every requested item as unknown.
                        await DialogService.ShowAlertAsync(searchResponse.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception)
            {
                DialogService.HideLoading();
            }
            return listItems;
        }
        #endregion

        #region GetValueDouble
        private double GetValueDouble(string value)
        {
            double val = 0;
            try
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    val = 0;
                }
                else
                {
                    val = Convert.ToDouble(value);
                }
            }
            catch (System.Exception e)
            {
                TrackError(e);
            }
            return val;
        }
        #endregion

    }
}
