/*
 * Keeps the cart screen in step with the cart rows stored on the device and runs checkout.
 * LoadCartAsync reads the stored rows into rows and maps each one to a ShoppingCartModel line in
 * ShoppingCollection. Rows and lines are matched by item code: rows holds the quantities and
 * promotion data, and the lines hold what is shown and the problem marks. Every quantity change or
 * removal updates storage, rows and the line, then calls RaiseTotals to recompute the subtotal and
 * discount. Products turns rows into request lines for both save cart and checkout. Checkout
 * validates the cart, marks refused lines through ApplyItemErrors, or builds the amount summary
 * and navigates on, passing OnCheckoutItemErrors back as the callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.ContactlessDelivery.ViewModel;
using NorteZa.Helpers.Common;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.PartialViews.Popups.PremiumCustomerPopups;
using NorteZa.PartialViews.Popups.SaveCartPopups;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.ShopingCart.Model;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.ShopingCart.ViewModel
{
    /// <summary>
    /// The cart (ShoppingCartPage): the lines kept on the device (CartItemsTable), quantity
    /// changes, removal, clearing, saving the cart as a template (order-service/savecart) and
    /// checkout. Checkout validates the cart (order-service/validatecart); refused items are
    /// flagged on their lines, otherwise the checkout goes on to the contactless delivery options
    /// (delivery) or to click and collect (pickup).
    /// </summary>
    public class ShoppingCartViewModel : BaseViewModel
    {
        /// <summary>
        /// ActionType of the save cart call that stores the cart under a new name.
        /// </summary>
        public const string SAVECART_SAVE = "save";

        /// <summary>
        /// Reads the save cart and validate cart replies into their response models.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Storage of the cart rows; quantity changes and removals are written through it before
        /// the shown line changes.
        /// </summary>
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        /// <summary>
        /// The stored rows as last loaded, matched to lines by ITEM_ID. RaiseTotals, ChangeQuantity
        /// and Products read quantities and promotion data from here, not from the lines.
        /// </summary>
        private List<CartItemsTable> rows = new List<CartItemsTable>();
        private ObservableCollection<ShoppingCartModel> _shoppingCollection = new ObservableCollection<ShoppingCartModel>();
        private double _shoppingCartSubTotal;
        private double _totalDiscount;
        /// <summary>
        /// Set while a checkout is running so a second tap on the checkout button returns at once;
        /// cleared in ExecuteCheckout's finally block.
        /// </summary>
        private bool wasPressed;

        public ShoppingCartViewModel(IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _cartItemsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _cartItemsRepository;
            // The quantity commands receive the tapped line and step it by one click up or down.
            IncreaseQtyCommand = new Command<ShoppingCartModel>(async item => await ChangeQuantity(item, 1));
            DecreaseQtyCommand = new Command<ShoppingCartModel>(async item => await ChangeQuantity(item, -1));
            RemoveItemCommand = new Command<ShoppingCartModel>(async item => await RemoveItem(item));
            ClearCartCommand = new Command(async () => await ExecuteClearCart());
            SaveCartCommand = new Command(async () => await ExecuteSaveCart());
            // Opens the saved carts list with no navigation data.
            SavedCartsCommand = new Command(async () => await NavigationService.NavigateToAsync<SaveCartViewModel>());
            GoToPaymentTapCommand = new Command(async () => await ExecuteCheckout());
        }

        #region Properties

        public ICommand IncreaseQtyCommand { get; set; }
        public ICommand DecreaseQtyCommand { get; set; }
        public ICommand RemoveItemCommand { get; set; }
        public ICommand ClearCartCommand { get; set; }
        public ICommand SaveCartCommand { get; set; }
        public ICommand SavedCartsCommand { get; set; }
        public ICommand GoToPaymentTapCommand { get; set; }

        public ObservableCollection<ShoppingCartModel> ShoppingCollection
        {
            get { return _shoppingCollection; }
            // Only replacing the whole collection (load or clear) recomputes totals here; removing
            // a single line does not go through this setter, so RemoveItem calls RaiseTotals
            // itself.
            set { _shoppingCollection = value; OnPropertyChanged(); RaiseTotals(); }
        }

        /// <summary>
        /// These are computed from the collection, and their change notifications come only from
        /// RaiseTotals.
        /// </summary>
        public int ShoppingCartItemsCount => ShoppingCollection.Count;
        public bool IsShoppingCartEmpty => ShoppingCollection.Count == 0;
        public bool IsCartNotEmpty => !IsShoppingCartEmpty;

        /// <summary>
        /// Sum of the line totals before promotions.
        /// </summary>
        public double ShoppingCartSubTotal
        {
            get { return _shoppingCartSubTotal; }
            // Total and both texts are computed from this value, so the setter raises them as
            // well.
            set { _shoppingCartSubTotal = value; OnPropertyChanged(); OnPropertyChanged(nameof(Total)); OnPropertyChanged(nameof(SubTotalText)); OnPropertyChanged(nameof(TotalText)); }
        }

        public double TotalDiscount
        {
            get { return _totalDiscount; }
            // A new discount changes Total and TotalText but not the subtotal text.
            set { _totalDiscount = value; OnPropertyChanged(); OnPropertyChanged(nameof(Total)); OnPropertyChanged(nameof(TotalText)); }
        }

        /// <summary>
        /// Never negative: a subtotal of 10.00 with a discount of 12.50 gives 0.
        /// </summary>
        public double Total => Math.Max(0, ShoppingCartSubTotal - TotalDiscount);
        /// <summary>
        /// N2 with the invariant culture always gives a dot and two decimals, so 1234.5 shows as
        /// the currency followed by "1,234.50".
        /// </summary>
        public string SubTotalText => Settings.DefaultCurrency + " " + ShoppingCartSubTotal.ToString("N2", CultureInfo.InvariantCulture);
        public string TotalText => Settings.DefaultCurrency + " " + Total.ToString("N2", CultureInfo.InvariantCulture);

        /// <summary>
        /// True when a line carries a problem (out of stock, not available, holiday, limit
        /// exceeded, price changed); checkout is refused until it is fixed.
        /// </summary>
        public bool HasIssues => ShoppingCollection.Any(i => i.IsOutOfStock || i.IsItemNotAvailable || i.IsHoliday || i.IsExceedMaxQty);

        #endregion

        /// <summary>
        /// The first load of the cart when the page is opened.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            await LoadCartAsync();
        }

        /// <summary>
        /// Reloading on every appearance picks up rows changed by other pages while the cart was
        /// hidden.
        /// </summary>
        public override async Task OnAppearing()
        {
            await LoadCartAsync();
        }

        /// <summary>
        /// Rebuilds the lines from the stored cart rows.
        /// </summary>
        public async Task LoadCartAsync()
        {
            try
            {
                // A result that is not a List<CartItemsTable>, or null, becomes an empty cart.
                rows = (await CartItemsRepository.GetAllRecords() as List<CartItemsTable>) ?? new List<CartItemsTable>();
                var items = rows.Select(ToModel).ToList();
                // Assigning through the property recomputes the totals and the count flags.
                ShoppingCollection = new ObservableCollection<ShoppingCartModel>(items);
            }
            catch (Exception ex)
            {
                // Errors are only tracked; the shopper sees no message and the previous lines stay
                // shown.
                TrackError(ex);
            }
        }

        private ShoppingCartModel ToModel(CartItemsTable row)
        {
            // The display quantity is the clicks turned into an amount by WeightCalculation, and a
            // slab or base quantity of 0 is shown as 1.
            return new ShoppingCartModel
            {
                ItemCode = row.ITEM_ID,
                ItemName = row.ITEM_NAME,
                ItemQty = row.CART_ITEM_QTY,
                ItemDisplayQty = WeightCalService.WeightCalculation(row.ITEM_MIN_PER_ORDER, row.CART_ITEM_SLAB_QTY, row.CART_ITEM_QTY),
                ItemPrice = row.CART_ITEM_PRICE,
                ItemDiscountedPrice = row.CART_ITEM_DISCOUNTED_PRICE,
                ItemWeight = row.CART_ITEM_WEIGHT,
                ItemDiscountLbl = row.CART_ITEM_DISCOUNTLBL,
                ItemUnitValidation = row.CART_ITEM_UNIT_VALIDATION,
                ItemSlabQty = row.CART_ITEM_SLAB_QTY == 0 ? 1 : row.CART_ITEM_SLAB_QTY,
                ItemDisplayQtyMetrix = row.CART_ITEM_QTY_METRIX,
                ItemAvailableStock = row.CART_ITEM_AVAILABLE_STOCK,
                ItemMinPerOrder = row.ITEM_MIN_PER_ORDER,
                BaseQty = row.ITEM_BASE_QTY == 0 ? 1 : row.ITEM_BASE_QTY,
                IsLiquorAvailable = row.ISLIQUOR_AVAILABLE,
                LiquorType = row.LIQUOR_TYPE,
                ItmUnit = row.ITEM_SIZE,
                IsPromotionApplicable = row.CART_ITEM_PROMO_ISPROMO_APPLICABLE,
                PromotionId = row.CART_ITEM_PROMO_ID,
                PromotionName = row.CART_ITEM_PROMO_NAME,
                PromotionMessage = row.CART_ITEM_PROMO_MESSAGE,
                SavePrice = row.CART_ITEM_PROMO_SAVE_PRICE,
                MinPromoQnty = row.CART_ITEM_PROMO_MIN_QNTY,
                MaxPromoQnty = row.CART_ITEM_PROMO_MAX_QNTY
            };
        }

        /// <summary>
        /// Walks the stored rows and adds each matching line's ItemTotal to the subtotal. For a
        /// promotion row, it also adds the save price times the discount quantity to the discount.
        /// For example, a save price of "2.50" with a discount quantity of 3 adds 7.50.
        /// </summary>
        private void RaiseTotals()
        {
            double subTotal = 0;
            double discount = 0;
            foreach (var row in rows)
            {
                var line = ShoppingCollection.FirstOrDefault(i => i.ItemCode == row.ITEM_ID);
                if (line == null)
                {
                    // A row with no shown line adds nothing to either total.
                    continue;
                }
                subTotal += line.ItemTotal;
                // A promotion whose save price does not parse as a number adds no discount.
                if (row.CART_ITEM_PROMO_ISPROMO_APPLICABLE && double.TryParse(row.CART_ITEM_PROMO_SAVE_PRICE, NumberStyles.Any, CultureInfo.InvariantCulture, out var save))
                {
                    discount += save * Calculations.CalculateDiscountQty(row);
                }
            }
            ShoppingCartSubTotal = subTotal;
            TotalDiscount = discount;
            // The count and flag properties are computed, so they are raised here after every
            // recalculation.
            OnPropertyChanged(nameof(ShoppingCartItemsCount));
            OnPropertyChanged(nameof(IsShoppingCartEmpty));
            OnPropertyChanged(nameof(IsCartNotEmpty));
            OnPropertyChanged(nameof(HasIssues));
        }

        /// <summary>
        /// Steps the quantity by one click (the weight service turns clicks into amounts); a
        /// quantity of zero removes the line, and the stock on hand and the most allowed per order
        /// cap it.
        /// </summary>
        public async Task ChangeQuantity(ShoppingCartModel item, int step)
        {
            try
            {
                // A line with no stored row, or a null line, is left unchanged.
                var row = rows.FirstOrDefault(r => r.ITEM_ID == item?.ItemCode);
                if (row == null)
                {
                    return;
                }
                // Quantities are counted in clicks: a row holding 1 with a step of -1 reaches 0
                // and the line is removed.
                double qty = row.CART_ITEM_QTY + step;
                if (qty <= 0)
                {
                    await RemoveItem(item);
                    return;
                }
                // The amount the new click count stands for; the stock and maximum checks below
                // compare against it.
                double amount = WeightCalService.WeightCalculation(row.ITEM_MIN_PER_ORDER, row.CART_ITEM_SLAB_QTY, qty);
                // Only increases are checked, and only when stock is known (above 0). With a stock
                // of 5, a step that gives an amount of 6 shows a toast and changes nothing.
                if (step > 0 && row.CART_ITEM_AVAILABLE_STOCK > 0 && amount > row.CART_ITEM_AVAILABLE_STOCK)
                {
                    DialogService.ShowToast(Constants.DEFAULT_UNIT_VALIDATION_MESSAGE + row.CART_ITEM_AVAILABLE_STOCK);
                    return;
                }
                // The message ends with " Items." when the quantity metric is "NO", and with the
                // metric text otherwise.
                if (step > 0 && !PromotionService.CheckMaximum(amount, row.CART_ITEM_UNIT_VALIDATION))
                {
                    await DialogService.ShowAlertAsync(Constants.DEFAULT_UNIT_VALIDATION_MESSAGE + row.CART_ITEM_UNIT_VALIDATION + (row.CART_ITEM_QTY_METRIX == "NO" ? " Items." : row.CART_ITEM_QTY_METRIX), Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    return;
                }
                row.CART_ITEM_QTY = qty;
                // The line is only changed after the storage update returns, so a failed save
                // leaves the shown quantity as it was.
                await CartItemsRepository.UpdateRecord(row);
                item.ItemQty = qty;
                item.ItemDisplayQty = amount;
                // A quantity change clears a mark that an earlier validation set for going over
                // the limit; other marks stay.
                item.IsExceedMaxQty = false;
                RaiseTotals();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        public async Task RemoveItem(ShoppingCartModel item)
        {
            try
            {
                if (item == null)
                {
                    return;
                }
                // Storage is updated first, then the in-memory row and the line are dropped.
                // RaiseTotals is needed because Remove does not pass through the
                // ShoppingCollection setter.
                await CartItemsRepository.RemoveRecord(item);
                rows.RemoveAll(r => r.ITEM_ID == item.ItemCode);
                ShoppingCollection.Remove(item);
                RaiseTotals();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task ExecuteClearCart()
        {
            try
            {
                // Nothing is removed unless the shopper confirms.
                bool confirm = await DialogService.ShowConfirmAsync("Do you want to remove every item from the cart?", "Clear cart", "Yes", "No");
                if (!confirm)
                {
                    return;
                }
                await CartItemsRepository.RemoveRecord(null);
                // Clearing rows and assigning a new empty collection makes the setter recompute
                // both totals to 0 and set the empty flags.
                rows.Clear();
                ShoppingCollection = new ObservableCollection<ShoppingCartModel>();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Builds one request line per stored row. qty is the weighed amount rather than clicks.
        /// discount is the per-unit save price only when the promotion applies and the price
        /// parses, otherwise 0. promotionId is "" for an applicable promotion without an id and
        /// null when there is no promotion.
        /// </summary>
        private List<CartCheckoutProductAttributes> Products()
        {
            return rows.Select(row => new CartCheckoutProductAttributes
            {
                id = row.ITEM_ID,
                qty = WeightCalService.WeightCalculation(row.ITEM_MIN_PER_ORDER, row.CART_ITEM_SLAB_QTY, row.CART_ITEM_QTY),
                unitPrice = row.CART_ITEM_PRICE,
                discount = row.CART_ITEM_PROMO_ISPROMO_APPLICABLE && double.TryParse(row.CART_ITEM_PROMO_SAVE_PRICE, NumberStyles.Any, CultureInfo.InvariantCulture, out var save) ? save : 0,
                discountQty = Calculations.CalculateDiscountQty(row),
                promotionId = row.CART_ITEM_PROMO_ISPROMO_APPLICABLE ? (row.CART_ITEM_PROMO_ID ?? "") : null,
                isLiquor = row.ISLIQUOR_AVAILABLE
            }).ToList();
        }

        /// <summary>
        /// Asks for a name (SaveCartPopup) and stores the cart under it on the server.
        /// </summary>
        private async Task ExecuteSaveCart()
        {
            // An empty cart opens no popup.
            if (IsShoppingCartEmpty)
            {
                return;
            }
            // The popup hands the chosen name back, and the save is run on the main thread because
            // it shows loading and alerts.
            await PopupNavigation.Instance.PushAsync(new SaveCartPopup(name => Device.BeginInvokeOnMainThread(async () => await SaveCartAsync(name))));
        }

        /// <summary>
        /// The save action with an empty SaveCartId sends the cart as a new template under the
        /// given name.
        /// </summary>
        public async Task SaveCartAsync(string name)
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var request = new SaveCartRequestModel
                {
                    products = Products(),
                    ActionType = SAVECART_SAVE,
                    SaveCartId = "",
                    TemplateName = name
                };
                var response = await ApiManager.SaveCart(request);
                // The loading indicator is hidden before any reply is shown, so toasts and alerts
                // are not hidden behind it.
                DialogService.HideLoading();
                // An HTTP failure gives a generic alert, a reply with isSuccess false shows the
                // server's message, and success shows a toast with the name.
                if (response.IsSuccessStatusCode)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<SaveCartResponseModel>(response);
                    if (result.isSuccess)
                    {
                        DialogService.ShowToast("The cart was saved as " + name + ".");
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result.Error?.Message, "Message", "OK");
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync("The cart could not be saved. Please try again.", "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                // Also hidden here so an exception does not leave the loading indicator up.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Marks the lines the server refused; returns true when any line was marked.
        /// </summary>
        public bool ApplyItemErrors(IEnumerable<(string itemId, string exceptionType, string info)> errors)
        {
            // Errors for item codes that are not in the cart are skipped and do not count towards
            // the result. Marks are only ever set here, never cleared.
            bool any = false;
            foreach (var error in errors)
            {
                var line = ShoppingCollection.FirstOrDefault(i => i.ItemCode == error.itemId);
                if (line == null)
                {
                    continue;
                }
                any = true;
                switch (error.exceptionType)
                {
                    case "OutOfStock":
                        line.IsOutOfStock = true;
                        break;
                    case "ItemNotAvailable":
                        line.IsItemNotAvailable = true;
                        break;
                    case "ItemHolidayUnavailability":
                        line.IsHoliday = true;
                        break;
                    case "PriceChanged":
                        line.IsPriceChanged = true;
                        break;
                    // Any exception type not listed is treated as going over the limit, and its
                    // info text becomes the line's message.
                    default:
                        line.IsExceedMaxQty = true;
                        line.ExceedMaxQtyExceptionMsg = error.info;
                        break;
                }
            }
            // HasIssues is computed from the marks, so it is raised once after all of them are
            // applied.
            OnPropertyChanged(nameof(HasIssues));
            return any;
        }

        /// <summary>
        /// Called back by the checkout pages when the order is refused for some items: back to the
        /// cart with those items marked.
        /// </summary>
        public async Task OnCheckoutItemErrors(List<ErrorItems> errors, List<PromotionModel> promotions, bool popToCart)
        {
            // A null list is treated as empty, and the first AdditionalInfo entry, if any, becomes
            // the info text.
            ApplyItemErrors((errors ?? new List<ErrorItems>()).Select(e => (e.ItemId, e.ExceptionType, e.AdditionalInfo?.FirstOrDefault())));
            if (popToCart)
            {
                // The navigation stack goes back to the cart page only when the caller asks for
                // it; otherwise the lines are just marked.
                await NavigationService.PopToPage(typeof(View.ShoppingCartPage));
            }
        }

        /// <summary>
        /// Delivery goes on to the contactless delivery options, pickup to click and collect.
        /// </summary>
        private async Task ContinueCheckout(CartAmountSummaryModel amounts)
        {
            try
            {
                var navData = new SelectCardPaymentModel(PaymentCategory.Cart) { CartData = amounts };
                // Only the exact value "Pickup" goes to click and collect; any other value,
                // including null, goes to delivery.
                if (Settings.deliveryOptionFlag == "Pickup")
                {
                    await NavigationService.NavigateToAsync<CheckoutClickNCollectViewModel>(navData);
                }
                else
                {
                    await NavigationService.NavigateToAsync<ContactlessDeliveryOptionViewModel>(navData);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task ExecuteCheckout()
        {
            // Ignores taps while a checkout is running and when the cart is empty.
            if (wasPressed || IsShoppingCartEmpty)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // Pickup sends the outlet and an empty address id; delivery sends the delivery
                // address and an empty store id.
                bool pickup = Settings.deliveryOptionFlag == "Pickup";
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var request = new ValidateCartRequestModel
                {
                    products = Products(),
                    orderTypeId = pickup ? "Pickup" : "Delivery",
                    orderDate = DateTime.Now,
                    timeSlot = "",
                    storeId = pickup ? Settings.outletIdFlag : "",
                    deliveryAddressId = pickup ? "" : Settings.deliveryAddressIdFlag,
                    DateOfBirth = Settings.BirthdayDetail,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var response = await ApiManager.ValidateCart(request);
                DialogService.HideLoading();
                // An HTTP failure stops the checkout; the finally block still clears wasPressed.
                if (!response.IsSuccessStatusCode)
                {
                    await DialogService.ShowAlertAsync("The cart could not be checked. Please try again.", "Message", "OK");
                    return;
                }
                var result = await ApiResponseDeserializer.GetResponseDeserialized<ValidateCartResponseModel>(response);
                if (!result.isSuccess)
                {
                    // The "check the marked items" alert is shown only if at least one error
                    // matched a line in the cart; otherwise the server's own message is shown.
                    if (result.itemError != null && ApplyItemErrors(result.itemError.Select(e => (e.itemId, e.exceptionType, e.additionalInfo?.FirstOrDefault()))))
                    {
                        await DialogService.ShowAlertAsync("Some items in the cart cannot be ordered. Please check the marked items.", "Message", "OK");
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result.error?.Message, "Message", "OK");
                    }
                    return;
                }
                // The server's delivery charge for this cart is part of what the order costs. A
                // registered Nexus member goes on to points redemption when the shop offers it.
                double deliveryCharge = result.result?.deliveryCharge ?? 0;
                // The delivery charge is added on top of the cart total: subtotal 40, discount 5
                // and delivery 3 give 38. The callback lets later checkout pages mark refused
                // items on this cart.
                var amounts = new CartAmountSummaryModel
                {
                    SubTotal = ShoppingCartSubTotal,
                    TotalDiscount = TotalDiscount,
                    DeliveryCharge = deliveryCharge,
                    Total = Total + deliveryCharge,
                    IsNexus = Settings.IsNexusRedeemAvailable && Settings.RegisteredWithNexus,
                    CartValidationCallback = OnCheckoutItemErrors
                };
                if (Settings.IsPremiumCustomer)
                {
                    // Premium customers may ask for items that are not in the catalogue; the
                    // popup hands the text back and the checkout goes on from there.
                    await PopupNavigation.Instance.PushAsync(new PremiumCustomerAdditionalItems((items, isNexus) =>
                    {
                        // The popup's choice replaces both the extra items and the IsNexus flag
                        // before the checkout continues.
                        amounts.PremiumAdditionalItems = items;
                        amounts.IsNexus = isNexus;
                        Device.BeginInvokeOnMainThread(async () => await ContinueCheckout(amounts));
                    }, amounts.IsNexus));
                    // ExecuteCheckout returns once the popup is shown, so wasPressed is cleared
                    // while it is open. The checkout continues only if the popup invokes the
                    // callback.
                    return;
                }
                // Customers who are not premium go straight on to delivery or pickup.
                await ContinueCheckout(amounts);
            }
            catch (Exception ex)
            {
                // Hides the loading indicator that may still be up when the request or
                // deserializing throws.
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                // Cleared on every path so the checkout button works again.
                wasPressed = false;
            }
        }
    }
}
