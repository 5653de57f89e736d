/*
 * Runs the shopping cart screen: LoadShoppingCart reads cart lines from the cart service, rebuilds
 * them from JSON under the NavigatingCart app property when the service has none, and passes them
 * to setupInitialPromotionData, whose finally block calls PerformFinalLoadOperations to set the
 * empty and valid flags and show alerts. ValidityChecked refills three error lists, asks
 * SignalRData to refresh the cart, then reloads it after a short delay. Checkout goes from
 * ProceedToCheckoutButton_Clicked either through ShiftToPaymentPage, which stores per-location
 * groups in app properties, or straight to GoToPost, which computes delivery totals and runs the
 * payment command.
 */
using Acr.UserDialogs;
using Autofac;
using FFImageLoading;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.ShopingCart.Model;
using NorteZa.UserModule.Delivery.Model;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using RootCheckPlugin;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.ShopingCart.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartPage : ContentPage
    {

        /// <summary>
        /// These three lists are filled during validation and cleared at the start of each check,
        /// so only the errors of the latest validation are shown.
        /// </summary>
        private List<ExceedMaxQtyError> lstExceedMaxQtyError = new List<ExceedMaxQtyError>();
        /// <summary>
        /// The age check skips codes already listed, but the time, guest or birthday and
        /// stored-list passes add without checking, so one item code can appear here several times.
        /// </summary>
        private List<LiquorError> lstLiquorError = new List<LiquorError>();
        /// <summary>
        /// Holds at most one entry per cart line, because the inner holiday loop breaks after the
        /// first match for that product.
        /// </summary>
        private List<HolidayError> lstHolidayError = new List<HolidayError>();
        private string ExceedMaxQtyExceptionMsg { get; set; }
        /// <summary>
        /// Static, so every instance of this page shares the same object.
        /// </summary>
        public static ContentPageModel coronaMessageData =
            new ContentPageModel();
        public static ContentPageModel TermsAndConditionsData = new ContentPageModel();
        ShoppingCartViewModel viewModel;
        /// <summary>
        /// When set and isNotReload is false, OnAppearing reloads the cart service data once and
        /// clears the flag.
        /// </summary>
        public bool isPaymentClick = false;
        public ShoppingCartPage()
        {
            InitializeComponent();
            BarButtonHanders.RegisterByParent(this);
            // Resolved from the shared Autofac container, so whether each page gets a fresh view
            // model or a shared one depends on that registration.
            viewModel = Services.AutofacService.Container.Resolve<ShoppingCartViewModel>();
            // RepaintView hands this ViewModel to every item cell it creates, so it has to be
            // assigned before OnParentSet calls RepaintView.
            ViewModel = viewModel;
            viewModel.ShoppingCollection.CollectionChanged +=
                ShoppingCollection_CollectionChanged;
        }

        /// <summary>
        /// Assigning a new template makes the list build new cells, and each cell receives the
        /// current ViewModel.
        /// </summary>
        public void RepaintView()
        {
            lstViewShoppingCart.ItemTemplate =
               new DataTemplate(() => new ShoppingCartItemViewCell(ViewModel));
        }
        private void ShoppingCollection_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// One appearance can load the cart more than once: through the SignalR failure flag,
        /// through Initialize when IsVerifyRequired is set, and always through the final
        /// LoadShoppingCart call.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            BusyPopup.Instance?.Hide();

            // Clears the reject-limit state on the view model each time the page appears.
            if (viewModel.IsRejectLimit)
            {
                viewModel.IsRejectLimit = false;
            }
            // The key check comes first because reading a missing key from the Properties
            // dictionary throws KeyNotFoundException.
            if (Application.Current.Properties.ContainsKey("signalRonlineOrderProcessingFail"))
            {
                // Convert.ToBoolean accepts a stored bool or text such as "True". The flag is set
                // back to false after the reload so that it takes effect once.
                if (Convert.ToBoolean(Application.Current.Properties["signalRonlineOrderProcessingFail"]))
                {
                    this.LoadShoppingCart();
                    Application.Current.Properties["signalRonlineOrderProcessingFail"] = false;
                }
            }
            if (IsVerifyRequired)
            {
                this.Initialize();
                IsVerifyRequired = false;
            }
            if (isPaymentClick && !isNotReload)
            {
                isPaymentClick = false;
                // The flag is cleared before the service reload, so the reload happens once per
                // payment click. The returned cart is not used here.
                var cart = Services.ShoppingCartService.ReLoadShoppingCartData();

            }
            this.LoadShoppingCart();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The bars come back after a short delay on the main thread, so they are not restored
            // until this page has moved off screen.
            Task.Delay(100).ContinueWith(p =>
            {
                NavigationPage.SetHasNavigationBar(this, true);
                NavigationPage.SetHasBackButton(this, true);
            }, TaskScheduler.FromCurrentSynchronizationContext());
            BusyPopup.Instance?.Hide();
        }
        /// <summary>
        /// Returning true marks the press as handled, so the default back navigation does not run.
        /// Home navigation is started without being awaited, and the flag passed is true only on
        /// Android.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //Go To Homepage
            _ = NavigationExtension.GoToHome(Device.RuntimePlatform == Device.Android);
            return true;
        }
        /// <summary>
        /// Rebuilds the item template each time the page is attached to a parent.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            RepaintView();
        }

        private void LoadReferenceDatas()
        {
            #region DB Data List

            // Adds the stored reference rows to the page collection and then gives SignalRData the
            // same collection instance, so both refer to the list the page shows.
            viewModel.shoppingCartReferenceData =
              Services.Device.DatabaseService.
              GetShoppingCartReferenceDatas();
            viewModel.ShoppingCollection.AddRange(
                viewModel.shoppingCartReferenceData);

            #endregion

            #region Signal R Data

            SignalRData.RefUIControls.shoppingCollection = viewModel.
                 ShoppingCollection;

            #endregion
        }
        /// <summary>
        /// Resets the popup and verify flags, then on the main thread clears and reloads only when
        /// the collection already has items. An empty collection is loaded by the LoadShoppingCart
        /// call at the end of OnAppearing.
        /// </summary>
        private void Initialize()
        {
            IsItemUnavailablePopupShown = false;
            isVerifyStarted = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (viewModel.ShoppingCollection.Count() > 0)
                    {
                        viewModel.ShoppingCollection.Clear();
                        // Setting IsRefreshing lets PerformFinalLoadOperations clear it once this
                        // reload ends.
                        IsRefreshing = true;
                        this.LoadShoppingCart();
                    }
                }
                catch (Exception Ex)
                {
                    Crashes.TrackError(Ex);
                }
            });
        }
        public void LoadShoppingCart()
        {
            try
            {
                #region Load CartId

                // Falls back to "Default" when the key is missing or its value is null. For
                // example, a stored value of 42 becomes "42", and a stored null becomes "Default".
                viewModel.CartId = Application.Current.Properties.ContainsKey("CartId")
                    ? Application.Current.Properties["CartId"]?.ToString() ?? "Default"
                    : "Default";

                #endregion

                #region Load Cart Details

                object id = viewModel.CartId;
                // Each tuple is one cart line: item code, quantity, display quantity, display
                // metric text, metric and weighed-item text.
                List<(string ItemCode, float Quantity, float DisplayQty,
                    string DisplayQtyMetrics, string Metric, string WeighedItem)>
                    localCart = Services.ShoppingCartService.GetShoppingCartProducts();

                #endregion

                // An empty service cart is rebuilt from the JSON list under NavigatingCart. If
                // that key is missing, the fallback serializes an empty list to "[]", which is not
                // empty text, so the rebuild runs with no items and continues to
                // setupInitialPromotionData.
                if (localCart == null || localCart.Count() <= 0)
                {
                    List<ViewCartItem> navigatingCart = new List<ViewCartItem>();
                    var navigatingCartStringify =
                        Application.Current.Properties.ContainsKey("NavigatingCart")
                        ? Application.Current.Properties["NavigatingCart"]?.ToString()
                        : Newtonsoft.Json.JsonConvert.SerializeObject(navigatingCart);
                    // IsSaveCartClick is reset whenever the service cart is empty on load.
                    Application.Current.Properties["IsSaveCartClick"] = false;
                    // The empty-cart branch below is reached only when NavigatingCart exists but
                    // holds null or empty text.
                    if (!string.IsNullOrEmpty(navigatingCartStringify))
                    {
                        navigatingCart = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ViewCartItem>>(navigatingCartStringify);
                        List<(string ItemCode, float Quantity, float DisplayQty,
                           string DisplayQtyMetrics, string Metric, string WeighedItem)> cartProducts =
                           new List<(string ItemCode, float Quantity, float DisplayQty,
                        string DisplayQtyMetrics, string Metric, string WeighedItem)>();
                        navigatingCart.ForEach(searchItem =>
                        {
                            // The display quantity fills both the Quantity and DisplayQty slots,
                            // narrowed from double to float, and ItemWeight goes into the
                            // WeighedItem slot.
                            cartProducts.Add((searchItem.ItemCode, (float)Convert.ToDouble(searchItem.ItemDisplayQty),
                                (float)Convert.ToDouble(searchItem.ItemDisplayQty), searchItem.ItemDisplayQtyMetrix,
                                searchItem.Metric, searchItem.ItemWeight));
                        });


                        // Hands the rebuilt lines to the service and reads them back, so localCart
                        // holds whatever the service stored.
                        Services.ShoppingCartService.GetCartProducts(cartProducts);
                        localCart = Services.ShoppingCartService.GetShoppingCartProducts();
                    }


                    else
                    {
                        // Returns early, so for an empty cart neither promotion work nor
                        // PerformFinalLoadOperations runs. The totals and the container visibility
                        // are set here directly instead.
                        viewModel.IsShoppingCartEmpty = true;
                        viewModel.ShoppingCartItemsCount = 0;
                        viewModel.ShoppingCartSubTotal = 0.00;
                        lvContainer.IsVisible = false;
                        viewModel.ValidCart = false;
                        clickProm.AddEventHandler(this, new EventArgs());
                        return;
                    }
                }


                #region Signal R

                // Points SignalRData at the same collection the page shows.
                SignalRData.RefUIControls.shoppingCollection =
                    viewModel.ShoppingCollection;

                #endregion

                // Runs the promotion pass. Its finally block always calls
                // PerformFinalLoadOperations, whether the pass succeeds or throws.
                setupInitialPromotionData(localCart);


            }
            catch (Exception Ex)
            {
                // Any failure while loading marks the cart invalid, which blocks the checkout
                // handler, shows a generic alert and reports the exception to App Center.
                viewModel.ValidCart = false;
                UserDiologs.Instance.Alert("Sorry!", "Something went wrong", "Okay");
                Crashes.TrackError(Ex);
            }
        }
        /// <summary>
        /// Walks every descendant of lvShoppingCart and keeps only elements whose exact runtime
        /// type is EntryCell, so subclasses are excluded by the GetType comparison. Each one has
        /// select-all turned off and its return command set to vH1AddPointOfContactToList.
        /// </summary>
        public void ResetAllListSelectStatus()
        {
            if (lvShoppingCart.Descendants() != null)
            {
                var items =
                    lvShoppingCart.Descendants()
                        .Where(p => p.GetType() == typeof(EntryCell))
                        .Select(p => p);
                foreach (EntryCell item in items)
                {
                    item.IsSelectAllText = false;
                    item.ReturnCommand = vH1AddPointOfContactToList;
                }
            }
        }
        /// <summary>
        /// Sets the empty and valid state from ShoppingCartItemsCount, replays a pending checkout
        /// click, and shows the alerts for the latest verification. It is async void, so callers
        /// continue before its awaited dialogs finish.
        /// </summary>
        public async void PerformFinalLoadOperations()
        {
            // ValidityChecked later reloads the cart and comes back here. The flag is already
            // false by then, so validation is not triggered again.
            if (IsShowCheckOut)
            {
                IsShowCheckOut = false;
                ValidityChecked();
            }
            // With zero items, the subtotal becomes 0.00 and both total displays show "N/A", so
            // the footer never shows a stale amount.
            if (viewModel.ShoppingCartItemsCount > 0)
            {
                lvContainer.IsVisible = true;
                viewModel.IsShoppingCartEmpty = false;
                viewModel.IsInitiateContainer = true;
                viewModel.ValidCart = true;
            }
            else
            {
                viewModel.ShoppingCartItemsCount = 0;
                viewModel.ShoppingCartSubTotal = 0.00;
                viewModel.IsShoppingCartEmpty = true;
                viewModel.ValidCart = false;
                viewModel.LSubTotalDisplay = "N/A";
                viewModel.LFooterText5Display = "N/A";
            }

            if (IsRefreshing)
            {

                IsRefreshing = false;
            }
            // The flag is cleared first. The handler is detached and then attached so it is
            // registered exactly once, and SendClicked raises the click again on the main thread.
            if (isProceedToCheckoutButtonClick)
            {
                isProceedToCheckoutButtonClick = false;
                MainThread.BeginInvokeOnMainThread(delegate
                {
                    UserDiologs.Instance.HideLoading();
                    proceedToCheckoutButton.Clicked -= ProceedToCheckoutButton_Clicked;
                    proceedToCheckoutButton.Clicked += ProceedToCheckoutButton_Clicked;
                    proceedToCheckoutButton.SendClicked();
                });
            }
            if (isVerifyStarted)
            {
                // The alert branch runs when no line is unavailable or out of stock and the popup
                // has not been shown, or when all three error lists are empty. For example, one
                // out-of-stock line with empty lists takes it and shows the out-of-stock alert.
                // The other branch runs only when some line is unavailable or out of stock, or the
                // popup flag is already set, and at least one list has entries.
                if ((!(viewModel.ShoppingCollection.Count(p => p.IsItemNotAvailable) > 0)
                    && !(viewModel.ShoppingCollection.Count(p => p.IsOutOfStock) > 0) &&
                    !IsItemUnavailablePopupShown) ||
                    (lstExceedMaxQtyError.Count < 1 && lstLiquorError.Count < 1 &&
                     lstHolidayError.Count() < 1))
                {
                    // The popup flag is set before the alert so later loads in the same
                    // verification do not repeat it. Initialize resets it.
                    IsItemUnavailablePopupShown = true;
                    // An unavailable line takes priority over out-of-stock. The alerts are not
                    // awaited, so isVerifyStarted is cleared while the alert is still open.
                    if (viewModel.ShoppingCollection.
                        Count(p => p.IsItemNotAvailable) > 0)
                        UserDiologs.Instance.AlertAsync("Some of your added " +
                            "items are not available", "Items Not Available",
                            "Close");
                    else if (viewModel.ShoppingCollection.
                        Count(p => p.IsOutOfStock) > 0)
                        UserDiologs.Instance.AlertAsync("Some of the items in your added list are out of stock",
                            "Items out of Stock", "Close");
                }
                else
                {
                    //Show Exceed max qty exception  
                    if (!IsItemUnavailablePopupShown)
                        await ShowExceedMaxQtyErrorDialog();

                }

                // Clearing the flag limits these alerts to the first load after a verification
                // starts.
                isVerifyStarted = false;
            }

            // The success alert needs no unavailable, out-of-stock or price-changed lines. The
            // flag is not cleared here, so every later clean load repeats the alert while it stays
            // set.
            if (isHardLockVerificationPopupVisible)
            {
                if (!(viewModel.ShoppingCollection.Count(p => p.IsItemNotAvailable) > 0)
                    && !(viewModel.ShoppingCollection.Count(p => p.IsOutOfStock) > 0) &&
                    viewModel.ShoppingCollection.
                    Where(p => p.IsPriceChanged).Count() < 1)
                {

                    UserDiologs.Instance.AlertAsync("Your cart has been validated",
                                    "Success", "Close");
                }
            }
        }
        /// <summary>
        /// Both branches run the same promotion work. A non-empty promotion list is first copied
        /// into colectedPromotions, which this path adds to without clearing, unlike the checkout
        /// handler.
        /// </summary>
        private void setupInitialPromotionData(
      List<(string ItemCode, float Quantity, float DisplayQty, string DisplayQtyMetrics,
            string Metric, string WeighedItem)> cart)
        {
            try
            {
                BusyPopup.Set("Verifying...");
                var promotions = viewModel._promotions;
                if (promotions.Count > 0)
                {
                    viewModel.colectedPromotions.AddRange(viewModel._promotions.Select(p => new PromotionModel()
                    {
                        Code = p.Code,
                        Message = p.Message,
                        Currency = p.Currency,
                        Days = p.Days,
                        DiscountType = p.DiscountType,
                        ItemId = p.ItemId,
                        Percentage = p.Percentage,
                        IsApplicable = p.IsApplicable,
                        Price = p.Price,
                        PromotionId = p.PromotionId,
                        PromotionName = p.PromotionName,
                        QtyFrom = p.QtyFrom,
                        SavePrice = p.SavePrice,
                        QtyTo = p.QtyTo,
                        TypeId = p.TypeId,
                        ValidDateFrom = p.ValidDateFrom,
                        ValidDateTo = p.ValidDateTo,
                        ValidTimeFrom = p.ValidTimeFrom,
                        ValidTimeTo = p.ValidTimeTo,
                    }));
                    clickProm.AddEventHandler(this, new EventArgs());
                    // Passes true as the last argument, while the checkout handler passes false
                    // for the same call.
                    viewModel.PerformPromoWork(cart, promotions, true);
                    BusyPopup.Instance?.Hide();
                }
                else
                {
                    clickProm.AddEventHandler(this, new EventArgs());
                    viewModel.PerformPromoWork(cart, promotions, true);
                    BusyPopup.Instance?.Hide();
                }

            }
            catch (Exception Ex)
            {
                // A failing promotion pass marks the cart invalid and hides the busy popup. The
                // finally block still runs PerformFinalLoadOperations, which can set ValidCart to
                // true again if the item count is above zero.
                viewModel.ValidCart = false;
                Crashes.TrackError(Ex);
                BusyPopup.Instance?.Hide();
            }
            finally
            {
                this.PerformFinalLoadOperations();
            }

        }

        /// <summary>
        /// Removes the line from the cart service and from the page collection by the first
        /// matching item code, then refreshes the server-cart snapshot. Both branches show the same
        /// toast and reload.
        /// </summary>
        private void RemoveFromShoppingCart(string PropCode, string PropName)
        {
            Services.ShoppingCartService.RemoveFromShoppingCart(PropCode);
            viewModel.ShoppingCollection.Remove(viewModel.ShoppingCollection
                .FirstOrDefault(p => p.ItemCode == PropCode));
            viewModel.ServerShoppingCartData = Services.Device.DatabaseService.
                GetServerShoppingCartData().ToList();
            Application.Current.Properties["IsSaveCartClick"] = false;
            // The cart counts as empty only when both the local collection and the server-cart
            // data are empty. Lines left in either keep the page in its non-empty state.
            if (viewModel.ShoppingCollection.Count < 1 &&
                viewModel.ServerShoppingCartData.Count < 1)
            {
                // The key check keeps this step from creating a ShopList key that did not exist.
                // An existing list is blanked.
                if (Application.Current.Properties.ContainsKey("ShopList"))
                {
                    Application.Current.Properties["ShopList"] = string.Empty;
                }

                viewModel.ShoppingCartItemsCount = 0;
                UserDiologs.Instance.ShowSuccess(PropName + " removed from cart");
                viewModel.ValidCart = false;
                viewModel.IsShoppingCartEmpty = true;
                this.LoadShoppingCart();
                BusyPopup.Instance?.Hide();
            }
            else
            {
                viewModel.IsCartUpdated = true;
                viewModel.IsCartNotEmpty = true;
                lvContainer.IsVisible = true;
                UserDiologs.Instance.ShowSuccess(PropName + " removed from cart");
                this.LoadShoppingCart();
                BusyPopup.Instance?.Hide();
            }

            // Whichever branch ran, the footer text goes back to its static value.
            viewModel.TileMainFooterText2 = viewModel.TileMainFooterText2Static;
        }

        /// <summary>
        /// A new Command is created on every read of this property. The parameter must be an
        /// ILParam: any other value leaves paramMdl null, and the product lookup then throws.
        /// </summary>
        public Command IssueIndicatorRefinementHandler
        {
            get
            {
                return new Command(param =>
                {
                    Models.Popup.Params.ILModels.ILParam paramMdl =
                        param as Models.Popup.Params.ILModels.ILParam;

                    var product = viewModel.ShoppingCollection.
                        FirstOrDefault(p => p.ItemCode ==
                        paramMdl.TargetProductCode);

                    if (product != null)
                    {
                        product.IsPlusMinusVisible = true;

                        // Adds one to ItemsCount2 only when the updated list has no entry with the
                        // same code and metric. For example, code A with metric kg already listed
                        // leaves the count as it is.
                        if (Services.ShoppingCartService
                            .GetUpdatedShoppingCartItemList().
                            Count(p => p.itemCode == product.ItemCode
                            && p.itemMetric == product.ItemDisplayQtyMetrix) == 0)
                        {
                            viewModel.ShoppingCartItemsCount2 += 1;
                        }

                    }
                });
            }
        }

        /// <summary>
        /// Needs a fixed layout: the sender's parent is a StackLayout inside a Grid that holds a
        /// StackLayout with ClassId "body". The tap toggles that body and swaps which of the "iv"
        /// and "p" Borders is visible. If any cast or lookup fails, the handler throws.
        /// </summary>
        private void ShoppingCartItemView_Tapped(object sender, EventArgs e)
        {
            var body = (((sender as StackLayout)
                .Parent as StackLayout).Parent as Grid)
                .Children.FirstOrDefault(p => p is StackLayout && p.ClassId ==
                "body") as StackLayout;

            // When the body is open, the "iv" Border is shown, the "p" Border is hidden and the
            // body collapses. The else branch does the reverse.
            if (body.IsVisible == true)
            {
                (((sender as StackLayout).Parent as StackLayout)
                    .ChildrenAt<Grid>(1) as Grid).Children.OfType<Border>()
                    .FirstOrDefault(p => p.ClassId == "iv"
                    && body.IsVisible == true).IsVisible = true;
                (((sender as StackLayout).Parent as StackLayout).ChildrenAt<Grid>(1) as Grid).Children.OfType<Border>()
                    .FirstOrDefault(p => p.ClassId == "p"
                    && body.IsVisible == true).IsVisible = false;

                body.IsVisible = false;
            }
            else if (body.IsVisible == false)
            {
                (((sender as StackLayout)
                    .Parent as StackLayout).ChildrenAt<Grid>(1) as Grid).Children.OfType<Border>()
                    .FirstOrDefault(p => p.ClassId == "iv"
                    && body.IsVisible == false).IsVisible = false;
                (((sender as StackLayout)
                    .Parent as StackLayout).ChildrenAt<Grid>(1) as Grid).Children.OfType<Border>()
                    .FirstOrDefault(p => p.ClassId == "p"
                    && body.IsVisible == false).IsVisible = true;

                body.IsVisible = true;
            }
        }
        /// <summary>
        /// Clearing the selection lets the same row be selected again. Clearing raises this event
        /// once more with null, and the null check ignores that call.
        /// </summary>
        private void LVShoppingCart_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }
        /// <summary>
        /// Passes false to the popup helper on every scroll event.
        /// </summary>
        private void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            NorteZa.Popups.Helpers.PopupPageHelper.SetEnableTTMSPopupFromScrollView(ref MainScrollView, ref popupButton, false);
        }
        private void btnContinueShopping_Clicked(object sender, EventArgs e)
        {
            _ = NavigationExtension.GoToHome(false);
        }

        /// <summary>
        /// Sends "LaunchPopUpPage" with an empty argument to any MessagingCenter subscriber.
        /// </summary>
        private void popupButton_Toggled1(object sender, EventArgs e)
        {
             MessagingCenter.Send(this, "LaunchPopUpPage", "");
        }

        private void TextCell_Tapped(object sender, EventArgs e)
        {
            NavigationExtension.ProductDetailsTapped(sender);

        }
        #region Promtion Button click Events
        private void btnPromotions_Clicked(object sender, EventArgs e)
        {
            clickProm.Invoke(this, new EventArgs());
        }
        #endregion
        /// <summary>
        /// Builds the display totals and the CheckoutCart dictionary from the store pickers, then
        /// continues to GoToPost. If any picker has no selection, it returns early without storing
        /// anything or navigating. The invoice argument is not read.
        /// </summary>
        private void ShiftToPaymentPage(string invoice = "")
        {

            #region Shipping Information

            // True for StrictlyFixed, Multiple and Variable, so only Fixed, or a policy not named
            // here, leaves the delivery fee out of the shown subtotal.
            bool isIncludingDeliveryCharges = Settings.GeneralSettings.
                  ShippingCustomerPolicy == Settings.
                 GeneralSettings.ShippingPolicy.StrictlyFixed ||
                 Settings.GeneralSettings.ShippingCustomerPolicy
                 == Settings.GeneralSettings.ShippingPolicy.Multiple ||
                 Settings.GeneralSettings.ShippingCustomerPolicy
                 == Settings.GeneralSettings.ShippingPolicy.Variable;

            #endregion

            var update = false;
            decimal DeliveryFee = 0, PickUpFee = 0;
            // Multiple and StrictlyFixed pass true to PickUpCharge, while Fixed and Variable call
            // it without an argument. Any other policy leaves both fees at zero.
            switch (Settings.GeneralSettings.ShippingCustomerPolicy)
            {
                case Settings.GeneralSettings.ShippingPolicy.Fixed:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge();
                        break;
                    }
                case Settings.GeneralSettings.ShippingPolicy.Multiple:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge(true);
                        break;
                    }
                case Settings.GeneralSettings.ShippingPolicy.Variable:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge();
                        break;
                    }
                case Settings.GeneralSettings.ShippingPolicy.StrictlyFixed:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge(true);
                        break;
                    }
            }

            if (isIncludingDeliveryCharges)
            {
                // The fee is rounded to two places before it is added. For example, a subtotal of
                // 120.5 and a fee of 9.999 show 130.50. A fee that rounds to zero shows 0.00 and
                // N/A even when the subtotal is positive.
                viewModel.LSubTotalDisplay = viewModel.ShoppingCartSubTotal <= 0 ||
                    Math.Round(DeliveryFee, 2) <= 0 ? 0.00M.ToString("N2") :
                    ((decimal)viewModel.ShoppingCartSubTotal +
                    Math.Round(DeliveryFee, 2)).ToString("N2");

                viewModel.LFooterText5Display = viewModel.ShoppingCartSubTotal <= 0 ||
                    Math.Round(DeliveryFee, 2) <= 0 ? "N/A" :
                    ((decimal)viewModel.ShoppingCartSubTotal +
                    Math.Round(DeliveryFee, 2)).ToString("N2");
            }
            else
            {
                // Without delivery charges, the displays show only the subtotal. A zero or
                // negative subtotal shows "0.00" and "N/A".
                viewModel.LSubTotalDisplay = viewModel.ShoppingCartSubTotal <= 0 ?
                    "0.00" : viewModel.ShoppingCartSubTotal.ToString("N2");

                viewModel.LFooterText5Display = viewModel.ShoppingCartSubTotal <= 0 ?
                    "N/A" : viewModel.ShoppingCartSubTotal.ToString("N2");
            }

            // The flag is always true here, so the block below always runs.
            update = true;

            bool isSignalRConnectionActivated =
                Settings.GeneralSettings.EnableSignalR;

            if (update)
            {
                RepaintView();


                viewModel.shoppingCartReferenceData =
                   Services.Device.DatabaseService.
                   GetShoppingCartReferenceDatas();

                var json = string.Empty;

                var list = new List<ViewCartItem>();
                // Every child of lstView must be an SfComboBox. A picker's position among the
                // children selects the ShoppingCollection row at the same position, so pickers and
                // rows have to match in order and count.
                foreach (var item in lstView.Children)
                {

                    // The first picker with no selection shows an alert and ends the whole method,
                    // so nothing is stored and no navigation happens.
                    if ((item as SfComboBox).SelectedItem == null)
                    {

                        UserDiologs.Instance.Alert("Please select Store.",
                                "Store", "Okay");
                        return;
                    }
                    else
                    {
                        // The picker text is split on commas into pickup location, address and
                        // location code, in that order. For example, "Store A,Addr,L01" gives code
                        // L01. Text with fewer than three parts throws, and a comma inside a part
                        // shifts the parts after it.
                        var viewCartItem = new ViewCartItem()
                        {
                            ItemCode = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemCode,
                            ItemName = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemName,
                            ItemDisplayQty = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemDisplayQty,
                            ItemPrice = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemPrice,
                            ItemTotal = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemTotal,
                            ItemDisplayQtyMetrix = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemDisplayQtyMetrix,
                            ScoreEarned = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].DetailedScore.ToString(),
                            DeliveryMethod = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].DeliveryMethod,
                            PickupLocation = !String.IsNullOrEmpty((item as SfComboBox).SelectedItem.ToString()) ? (item as SfComboBox).SelectedItem.ToString().Split(',')[0] : "",
                            Metric = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].Metric,
                            ItemWeight = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].ItemWeight,
                            LocationCode = (item as SfComboBox).SelectedItem != null ? (item as SfComboBox).SelectedItem.ToString().Split(',')[2] : "",
                            LocationAddress = !String.IsNullOrEmpty((item as SfComboBox).SelectedItem.ToString()) ? (item as SfComboBox).SelectedItem.ToString().Split(',')[1] : "",

                        };

                        // Promotion fields are copied onto the line only when promotions are
                        // enabled. Otherwise they keep their defaults.
                        if (Settings.GeneralSettings.EnablePromotions)
                        {
                            viewCartItem.IsPromotionApplied = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].IsDiscounted;
                            viewCartItem.PromotionPercentage = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].DisplayPercentage;
                            viewCartItem.PromotionName = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].PromotionName;
                            viewCartItem.PromotionMessage = viewModel.ShoppingCollection[lstView.Children.ToList().IndexOf(item)].PromotionMessage;
                        }

                        list.Add(viewCartItem);
                    }

                }
                // The full line list is kept as JSON under ShopList.
                json = JsonConvert.SerializeObject(list);
                Application.Current.Properties["ShopList"] = json;

                var dict = new Dictionary<string, List<ViewCartItem>>();

                // Lines are grouped by location code. Metric, delivery method and location text
                // come from each group's first line, so lines sharing a code but differing in
                // method take the first line's method.
                var items = list.GroupBy(p => p.LocationCode).
                    Select(p => new
                    {
                        totalPrice = p.Sum(t => t.ItemTotal),
                        metricType = p.FirstOrDefault().Metric,
                        pickupLocation = p.FirstOrDefault().DeliveryMethod == "PickUp" ? p.FirstOrDefault().PickupLocation : "",
                        deliverLocation = p.FirstOrDefault().DeliveryMethod == "Delivery" ? p.FirstOrDefault().PickupLocation : "",
                        locationCode = p.FirstOrDefault().LocationCode,
                        type = p.FirstOrDefault().DeliveryMethod,
                        products = p.ToList(),
                        locationAddress = p.FirstOrDefault().LocationAddress,
                    }).ToList();

                // Key format: code, location, address and type, then the fee and the subtotal
                // after CalculateTwoDigitHalfRule, all joined by '|'. For example, PickUp at L01
                // with a total of 50 and a fee of 5 rounds 55. Any type other than "PickUp" uses
                // the delivery fee. The last part is "True" whenever promotions are off.
                items.ForEach(m =>
                {
                    if (m.type == "PickUp")
                        dict.Add($"{m.locationCode}|{m.pickupLocation}|{m.locationAddress}|{m.type}|PickUpCharge:{PickUpFee}|SubTotal:{Settings.GeneralSettings.CalculateTwoDigitHalfRule((decimal)m.totalPrice+PickUpFee)}|{(Settings.GeneralSettings.EnablePromotions ? m.products.FirstOrDefault().IsPromotionApplied : true)}", m.products);
                    else
                        dict.Add($"{m.locationCode}|{m.deliverLocation}|{m.locationAddress}|{m.type}|DeliveryCharge:{DeliveryFee}|SubTotal:{Settings.GeneralSettings.CalculateTwoDigitHalfRule((decimal)m.totalPrice+DeliveryFee)}|{(Settings.GeneralSettings.EnablePromotions ? m.products.FirstOrDefault().IsPromotionApplied : true)}", m.products);
                });

                // phoneNumber takes the location code up to its first '|', which is the whole code
                // when the code has no '|'.
                Application.Current.Properties["OrderListForNotification"] = items.Select(m =>
                    new OrderListForNotification()
                    {
                        locationCode = m.locationCode,
                        phoneNumber = m.locationCode.Split('|')[0]
                    }).ToList();

                // The dictionary itself, not JSON, is stored under CheckoutCart.
                Application.Current.Properties["CheckoutCart"] = dict;
            }

            #region SignalR

            if (isSignalRConnectionActivated)
            {
                SignalRData.RefUIControls.shoppingCollection
                     = viewModel.ShoppingCollection;
            }

            #endregion
            viewModel.Shipping = string.Empty;
            // True when any line is unavailable, out of stock or price-changed.
            viewModel.EnableIssueIndicatiorAndAssociates =
                    viewModel.ShoppingCollection.Count(p => p.IsItemNotAvailable
                    || p.IsOutOfStock || p.IsPriceChanged) > 0;
            viewModel.ToolbarText = "Shipment";
            viewModel.CartNotEmpty = false;
            viewModel.ActiveToolBarIconView = false;
            viewModel.ActiveToolBar = !viewModel.ActiveToolBarIconView;
            viewModel.ActiveBackBtn = true;
            viewModel.MinusPlusVisible = false;
            // Uses the delivery fee when it is not zero, otherwise the pickup fee, rounded to two
            // places. For example, a delivery fee of 0 and a pickup fee of 3.456 give 3.46.
            // GoToPost stops on 0 under the two-digit rule.
            viewModel.ShippingPageTotal = Math.Round((double)(DeliveryFee != 0 ? DeliveryFee : PickUpFee), 2);
            // Passing true makes GoToPost skip the ToggleSplitter call on the main page.
            if (Settings.GeneralSettings.EnablePromotions
                && Settings.GeneralSettings.DisplayPromotionsWarning)
            {
                GoToPost(true);
            }
            else
            {
                GoToPost();
            }
        }


        /// <summary>
        /// Does nothing unless ValidCart is true. Each branch sets ValidCart back to false before
        /// moving on, so a second click stays ignored until a later load marks the cart valid
        /// again.
        /// </summary>
        private async void ProceedToCheckoutButton_Clicked(object sender, EventArgs e)
        {
            if (viewModel.ValidCart)
            {
                // Resets the stored promotion amount to "0" before the cart is verified.
                DependencyService.Get<ISettings>()
                    .ConfigureSettings<string>(Constants.PromoAmountKey, "0");

                BusyPopup.Show("Verifying...");

                #region SignalR

                // colectedPromotions is cleared before it is refilled, so each checkout sends only
                // the current promotions.
                viewModel.colectedPromotions.Clear();
                viewModel.colectedPromotions.AddRange(viewModel._promotions.Select(p => new PromotionModel()
                {
                    Code = p.Code,
                    Message = p.Message,
                    Currency = p.Currency,
                    Days = p.Days,
                    DiscountType = p.DiscountType,
                    ItemId = p.ItemId,
                    Percentage = p.Percentage,
                    IsApplicable = p.IsApplicable,
                    Price = p.Price,
                    PromotionId = p.PromotionId,
                    PromotionName = p.PromotionName,
                    SavePrice = p.SavePrice,
                    QtyFrom = p.QtyFrom,
                    QtyTo = p.QtyTo,
                    TypeId = p.TypeId,
                    ValidDateFrom = p.ValidDateFrom,
                    ValidDateTo = p.ValidDateTo,
                    ValidTimeFrom = p.ValidTimeFrom,
                    ValidTimeTo = p.ValidTimeTo,
                }));

                #endregion

                try
                {
                    // An existing INVOICE property navigates home, but execution does not return,
                    // so the steps below still run.
                    if (Application.Current.Properties.ContainsKey(CommonConstants.INVOICE))
                    {
                        await NavigationExtension.GoToHome(false);
                    }
                    // With a CartId, the lines and promotions are sent to the server first, and
                    // then the promotion pass and PerformFinalLoadOperations run again on the
                    // service cart.
                    if (Application.Current.Properties.ContainsKey("CartId"))
                    {
                        await SaveCartService.UpdateShoppingCart(viewModel.ShoppingCollection.ToList(), viewModel.colectedPromotions.ToList());
                        BusyPopup.Set("Please wait...");
                        setupInitialPromotionData(Services.ShoppingCartService.GetShoppingCartProducts());
                    }

                    var promotion = viewModel._promotions;

                    // Multi-store pickup, or store pickup, goes through ShiftToPaymentPage with
                    // IsToggled false. Otherwise IsToggled is true and GoToPost runs directly,
                    // skipping the picker checks and the CheckoutCart dictionary.
                    if (Settings.GeneralSettings.EnableMultipleStorePickup)
                    {
                        viewModel.ValidCart = false;
                        viewModel.PerformPromoWork(Services.ShoppingCartService.GetShoppingCartProducts(), promotion, false);
                        BusyPopup.Instance.Hide();
                        viewModel.IsToggled = false;
                        this.ShiftToPaymentPage();

                    }
                    else
                    {
                        if (viewModel.IsStorePickupEnabled)
                        {
                            viewModel.ValidCart = false;
                            viewModel.PerformPromoWork(Services.ShoppingCartService.GetShoppingCartProducts(), promotion, false);
                            BusyPopup.Instance.Hide();
                            viewModel.IsToggled = false;
                            this.ShiftToPaymentPage();
                        }
                        else
                        {
                            viewModel.ValidCart = false;
                            viewModel.PerformPromoWork(Services.ShoppingCartService.GetShoppingCartProducts(), promotion, false);
                            BusyPopup.Instance.Hide();
                            viewModel.IsToggled = true;
                            RepaintView();
                            this.GoToPost();
                        }

                    }

                }
                catch (Exception Ex)
                {
                    // A failure anywhere in checkout leaves the cart invalid and reports the
                    // exception.
                    viewModel.ValidCart = false;
                    BusyPopup.Instance.Hide();
                    Crashes.TrackError(Ex);
                }
            }


        }

        /// <summary>
        /// Without an INVOICE property, it refuses to continue when ShippingPageTotal is 0, the
        /// two-digit half rule is on and free shipping is off. In every other case it computes
        /// delivery totals, fills the shippings and runs the payment command.
        /// </summary>
        public void GoToPost(bool superCheck = false)
        {
            if (!(Application.Current.Properties.ContainsKey(CommonConstants.INVOICE)))
            {
                try
                {
                    if ((viewModel.ShippingPageTotal == 0 && Settings.GeneralSettings.IsTwoDigitHalfRuleEnabled) && !Settings.GeneralSettings.EnableFreeShipping)
                    {
                        UserDiologs.Instance.Alert("As per our policy you won't be able to proceed with your order, as your bill amount is too small.", "Sorry!", "OK");
                        return;
                    }

                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
            BusyPopup.Set("Please wait...");
            bool isSignalRConnectionActivated =
                   Settings.GeneralSettings.EnableSignalR;
            decimal DeliveryFee = 0, PickUpFee = 0;
            switch (Settings.GeneralSettings.ShippingCustomerPolicy)
            {
                case Settings.GeneralSettings.ShippingPolicy.Fixed:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge();
                        break;
                    }
                case Settings.GeneralSettings.ShippingPolicy.Multiple:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge(true);
                        break;
                    }
                case Settings.GeneralSettings.ShippingPolicy.Variable:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge();
                        break;
                    }
                case Settings.GeneralSettings.ShippingPolicy.StrictlyFixed:
                    {
                        DeliveryFee = this.DeliveryCharge();
                        PickUpFee = this.PickUpCharge(true);
                        break;
                    }
            }
            decimal DeliveryTotal = 0.00M;
            var DFixedFees = 0.00M;
            // This path is for the Multiple policy with at least one Delivery line.
            // DeliveryChargeSetting is read without a key check, so the property must exist or
            // this throws.
            if (Settings.GeneralSettings.ShippingCustomerPolicy ==
                 Settings.GeneralSettings.ShippingPolicy.Multiple &&
                 viewModel.ShoppingCollection.Where(p => p.DeliveryMethod == "Delivery").Count() >= 1)
            {
                var temp = viewModel.ShoppingCollection.GroupBy(p => new
                {
                    PickUp = p.PickupLocationName,
                    Method = p.DeliveryMethod,
                    PickUpFee = p.PickUpCharge
                }).Select(p => new
                {
                    totalPrice = p.Sum(t => t.ItemTotal),
                    metricType = p.FirstOrDefault().Metric,
                    location = p.Key.PickUp,
                    type = p.Key.Method,
                    PickUpFee = p.Key.PickUpFee,
                    products = p.Select(t => new CartProduct()
                    {
                        itemCode = t.ItemCode,
                        itemMetric = t.ItemDisplayQtyMetrix,
                        itemQty = t.ItemDisplayQty
                    }).ToList()
                }).ToList();

                decimal DeliveryFees = 0;
                // When the setting is non-empty and differs from ShippingRate, DeliveryTotal comes
                // from GetDeliveryCharge and the fixed part comes from the setting. Otherwise the
                // fixed part is GetDeliveryCharge and DeliveryTotal stays 0.
                if (!string.IsNullOrEmpty(
                    Application.Current.Properties["DeliveryChargeSetting"].ToString()) &&
                    viewModel.ShippingRate != Application.Current.Properties["DeliveryChargeSetting"].ToString())//without rateCode
                {
                    DeliveryTotal = GetDeliveryCharge();
                    DFixedFees = Convert.ToDecimal(Application.Current.Properties["DeliveryChargeSetting"].ToString());
                }
                else
                {
                    DFixedFees = GetDeliveryCharge();
                }
                // The fixed part is added only when exactly one group is Delivery. For example, a
                // setting of 50 and a charge of 12.345 give 62.345 with one group, but 12.345 with
                // two groups.
                if (temp.Count(p => p.type == "Delivery") == 1)
                {
                    if (Settings.GeneralSettings.EnableDistanceWithDeliveryCharge)
                        DeliveryFees = Math.Round(DeliveryTotal, 2);
                    else
                        DeliveryFees = DFixedFees + Math.Round(DeliveryTotal, 2);
                    DeliveryTotal += DFixedFees;
                }
                else
                {
                    DeliveryFees += DeliveryTotal;
                    DeliveryTotal = DeliveryFees;
                }
            }
            else
            {
                // Outside that case, the total is simply DeliveryCharge().
                DeliveryTotal = DeliveryCharge();
            }

            IList<ReferenceDataResult> tip = (from o in viewModel.ShippingRefDatas
                                              where (o.ReferenceType == "SHIPPING" && o.Status == "ACTIVE")
                                              select o).ToList();

            decimal DAmt;
            // DAmt starts from ChargeBelowAMT. The largest step charge is added: each
            // ShippingCharges amount divided by ChargeBelowDIS, converted to int, then multiplied
            // by the first FixedDeliveryRate value.
            if (tip != null && tip.Count > 0)
            {
                DAmt = Convert.ToDecimal(viewModel.shipping.ChargeBelowAMT);
                decimal DDis = Convert.ToDecimal(viewModel.shipping.ChargeBelowDIS);
                decimal DInc = (from o in tip where (o.StringValue1 == "FixedDeliveryRate") select Convert.ToDecimal(o.StringValue2)).FirstOrDefault();
                IEnumerable<decimal> DLsAmt = from o in tip
                                              where (o.ReferenceType == "SHIPPING" && o.Status == "ACTIVE" && o.ReferenceCode == "ShippingCharges")
                                              select Convert.ToDecimal(o.StringValue2);

                List<decimal> DLst = new List<decimal>() { 0.00M };
                int T = 0; if (DLsAmt.Any())
                {
                    // Convert.ToInt32 rounds half to even, so 62.5 gives 2 and 2.4 gives 2. For
                    // example, amount 100, divisor 25, rate 10 and amounts 60 and 130 give max(20,
                    // 50), so DAmt is 150. A zero divisor throws when any ShippingCharges row
                    // exists.
                    foreach (decimal D in DLsAmt) { T = Convert.ToInt32(D / DDis); DLst.Add(T * DInc); }
                }
                else
                {
                    // With no ShippingCharges rows, the largest value is 0, so DAmt stays at
                    // ChargeBelowAMT.
                    DLst.Add(0);
                }
                DAmt += (DLst.Max());
            }
            else
            {
                DAmt = Convert.ToDecimal(viewModel.shipping.ChargeBelowAMT);
            }

            // Regroups the lines without the pickup-charge key. The charge calls below discard
            // their results, so only what they change elsewhere matters.
            if (Settings.GeneralSettings.ShippingCustomerPolicy ==
              Settings.GeneralSettings.ShippingPolicy.Multiple &&
              viewModel.ShoppingCollection.Where(p => p.DeliveryMethod == "Delivery").Count() >= 1)
            {
                var temp = viewModel.ShoppingCollection.GroupBy(p => new
                {
                    PickUp = p.PickupLocationName,
                    Method = p.DeliveryMethod
                }).Select(p => new
                {
                    totalPrice = p.Sum(t => t.ItemTotal),
                    metricType = p.FirstOrDefault().Metric,
                    location = p.Key.PickUp,
                    type = p.Key.Method,
                    products = p.Select(t => new CartProduct()
                    {
                        itemCode = t.ItemCode,
                        itemMetric = t.ItemDisplayQtyMetrix,
                        itemQty = t.ItemDisplayQty
                    }).ToList()
                }).ToList();
                bool chargeZero = false;
                foreach (var tpm in temp)
                {
                    // One Delivery group whose total passes CheckZeroShippingcharge is enough to
                    // call DeliveryCharge(true).
                    if (tpm.type == "Delivery" && Infrastructure.UtilHelper.CheckZeroShippingcharge(Convert.ToDecimal(tpm.totalPrice)))
                        chargeZero = true;
                }
                if (chargeZero)
                {
                    DeliveryCharge(true);
                }
                else
                {
                    DeliveryCharge();
                }
                PickUpCharge(true);
            }
            else
            {
                DeliveryCharge();
                PickUpCharge();
            }

            viewModel.ToolbarText = "Payments";
            viewModel.PromotionCollection.Clear();
            // The shippings are filled with the DeliveryTotal and DAmt computed above, after the
            // promotion list is cleared.
            viewModel.InitializeShippings(viewModel.shipping.ShowTime,
                viewModel.shipping.ReferenceDataId, DeliveryTotal, DAmt);
            ActivitiesPage.IsPaymentCancelled = false;
            BusyPopup.Instance?.Hide();
            // When superCheck is false, the main page must be a MainPage, or the cast throws
            // before the payment command runs.
            if (!superCheck)
            {
                MainPage CurrentMainPage = ((MainPage)Application.Current.MainPage);
                CurrentMainPage.ToggleSplitter();
            }
            //Go To Payment Page
            viewModel.GoToPaymentTapCommand.Execute(null);



            #region SignalR

            // Resets the SignalR shipping flags after the payment command has run.
            if (isSignalRConnectionActivated)
            {
                SignalRData.
                    RefUIControls.IsShippingLoader = false;
                SignalRData.
                    RefUIControls.IsShippingListAvailable = false;
                SignalRData.
                    RefUIControls.IsVMShippingLoaded = false;
                SignalRData.
                    RefUIControls.shippingCartReferenceDatas = null;
            }

            #endregion
        }

        #region Verifications
        /// <summary>
        /// A state of "Verified" clears and reloads the cart. "Validity Check" only asks the user
        /// to press verify. Any other state refills the error lists, refreshes through SignalRData
        /// and reloads the cart after a delay.
        /// </summary>
        public async void ValidityChecked(ShoppingCartModel shoppingCartModel = null)
        {
            ResetAllListSelectStatus();
            await Task.Delay(50);
            BusyPopup.Set("Validating...");
            // Math.Abs makes the range shown to the user positive even when the charges are stored
            // as negatives.
            decimal min = Math.Abs(SignalRData.GetMinDeliveryCharge());
            decimal max = Math.Abs(SignalRData.GetMaxDeliveryCharge());

            switch (viewModel.LValidityChecked)
            {
                case "Verified":
                    {
                        DisplayLoader = true;
                        if (viewModel.ShoppingCollection.Count > 0)
                        {

                            viewModel.ShoppingCollection.Clear();
                            this.LoadShoppingCart();
                        }
                        viewModel.ActiveValidityCheckObserver = true;
                        break;
                    }
                default:
                    {

                        try
                        {
                            #region Session


                            if (viewModel.LValidityChecked == "Validity Check")
                            {
                                await Task.Delay(10);
                                UserDiologs.Instance.AlertAsync(
                                "Please press verify button to validate your cart",
                                "Sorry!", "Okay");
                            }
                            else
                            {
                                await Task.Delay(10);

                                // All three lists start empty, so only this run's errors are kept.
                                lstExceedMaxQtyError.Clear();
                                lstLiquorError.Clear();
                                lstHolidayError.Clear();

                                // A line adds a max-quantity error only when it flags itself as
                                // over the limit, and its own message is carried along.
                                foreach (ShoppingCartModel model in viewModel.ShoppingCollection)
                                {
                                    //Exceed Max Qty Logic
                                    if (!model.IsExceedMaxQty)
                                    {
                                        continue;
                                    }

                                    lstExceedMaxQtyError.Add(new ExceedMaxQtyError()
                                    {
                                        ItemCode = model.ItemCode,
                                        ErrorType = "ExceedMaxQtyError",
                                        ErrorMsg = model.ExceedMaxQtyExceptionMsg
                                    });
                                }

                                SearchLiquorWarnings();
                                SearchHolidayWarnings();

                                // The SignalR refresh is awaited before the delivery-range notice.
                                await SignalRData.Invoking(routeToRefreshShoppingCart,
                                    viewModel.CartId);

                                // The notice is shown when either bound is above zero. For
                                // example, min 0 and max 15 show the range 0 to 15 with the
                                // currency symbol.
                                if (min > 0 || max > 0)
                                {
                                    await UserDiologs.Instance.AlertAsync($"Please note that delivery charges may vary within " +
                                        $"{Infrastructure.InfraConstants.CURRENCY} {min}-" +
                                        $"{Infrastructure.InfraConstants.CURRENCY} {max}" +
                                        $" according to the shipping location selected. " +
                                        $"This is not applicable for B2B orders.",
                                        "Alert", "Okay");

                                }
                            }
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                        finally
                        {
                            // The reload runs on the main thread after the delay.
                            Task.Delay(100).ContinueWith(delegate
                            {
                                // The collection is shown again and reloaded, and that reload ends
                                // in PerformFinalLoadOperations, which shows this verification's
                                // alerts.
                                DisplayLoader = false;
                                lvContainer.IsVisible = true;
                                this.LoadShoppingCart();
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                            // Set straight away, before the delayed reload has run.
                            viewModel.ActiveValidityCheckObserver = true;
                        }

                        break;
                    }
            }


        }
        /// <summary>
        /// Shows one alert for each max-quantity error, in list order, each one awaited before the
        /// next appears.
        /// </summary>
        private async Task ShowExceedMaxQtyErrorDialog()
        {
            foreach (var item in lstExceedMaxQtyError)
            {
                await UserDiologs.Instance.AlertAsync(item.ErrorMsg, "Alert", "Close");
            }
        }
        /// <summary>
        /// CustInfo, CurrentUser, UnValidateAgeItemList and NotAgeMatched are read without key
        /// checks. A missing key throws into the catch, and the checks after that point are skipped
        /// for this run.
        /// </summary>
        private void SearchLiquorWarnings()
        {
            try
            {
                int currentHour = DateTime.Now.Hour;

                string itemList = null;
                bool isBirthday = false;
                var json = Application.Current.Properties["CustInfo"].ToString();
           

                // With empty CustInfo, no age check runs and itemList stays null, so the guest or
                // birthday pass is skipped while the time rule still applies.
                if (!string.IsNullOrEmpty(json))
                {
                    var currentUser = JsonConvert.DeserializeObject<CustomerProfile>(Application.Current.Properties["CustInfo"].ToString());
                    isBirthday = currentUser.IsBirthDay;
                    DateTime birthdate = Convert.ToDateTime(currentUser.DateOfBirth);
                    int age = PopupViewModels.DateTimeHelpers.AgeYears(birthdate);
                    List<(string, bool, int)> itemArray = new List<(string, bool, int)>();
                    foreach (ShoppingCartModel itemModel in viewModel.ShoppingCollection)
                    {
                        itemArray.Add((itemModel.ItemCode, itemModel.IsLiquorProduct, itemModel.AgeRestriction));
                    }

                    IEnumerable<(string, bool, int)> sortedArray =
                        from item in itemArray orderby item.Item1.ToLower() select item;

                    // Below, itemList is used only as a non-null marker, which is set once
                    // CustInfo was non-empty.
                    itemList = JsonConvert.SerializeObject(sortedArray);


                    //Age Restriction
                    foreach (var item in viewModel.ShoppingCollection.Where(p => (p.AgeRestriction >= age && p.AgeRestriction > 0)))
                    {
                        // Lines arrive here when their AgeRestriction is positive and at least the
                        // customer's age. For age 20, restrictions 21 and 20 are flagged, while 18
                        // and 0 are not. An item code already listed is skipped.
                        if (!lstLiquorError.Any(p => p.ItemCode == item.ItemCode))
                        {
                            lstLiquorError.Add(new LiquorError()
                            {
                                ErrorType = "AgeRestriction",
                                ItemCode = item.ItemCode
                            });
                        }
                    }
                }

                //Liquor Time Resitriction Logic
                if (currentHour >= 01 && currentHour <= 8) //Not Allowed 1-8
                {

                    // Runs for hours 1 through 8 of local time. For example, 08:45 blocks liquor,
                    // while 09:00 and 00:30 do not.
                    foreach (var item in viewModel.ShoppingCollection.Where(p => p.IsLiquorProduct == true))
                    {
                        lstLiquorError.Add(new LiquorError()
                        {
                            ErrorType = "TimeRestriction",
                            ItemCode = item.ItemCode
                        });
                    }
                }

                // For guests, and on the customer's birthday, every liquor or age-restricted line
                // gets an AgeChecker entry, and the codes from the two stored lists are added as
                // well.
                if (itemList != null && (Application.Current.Properties["CurrentUser"].ToString().ToUpper() == "GUEST"
                    || isBirthday))
                {
                    var unValidateAgeAarray = new Dictionary<string, bool>();
                    var isUnValidateAgeAarray = new Dictionary<string, bool>();
                    var notAgeMatchedArray = new Dictionary<string, bool>();

                    foreach (var item in viewModel.ShoppingCollection.Where(p => p.IsLiquorProduct == true
                             || p.AgeRestriction > 0))
                    {
                        lstLiquorError.Add(new LiquorError()
                        {
                            ErrorType = "AgeChecker",
                            ItemCode = item.ItemCode
                        });
                        // Dictionary.Add throws on a repeated item code, so two lines with the
                        // same code end the method in the catch.
                        unValidateAgeAarray.Add(item.ItemCode, false);
                    }

                    var json2 = Application.Current.Properties["UnValidateAgeItemList"].ToString();
                    // Empty stored text skips that stored list.
                    if (!string.IsNullOrEmpty(json2))
                    {
                        foreach (var item in JsonConvert.DeserializeObject<Dictionary<string, bool>>(json2))
                        {
                            lstLiquorError.Add(new LiquorError()
                            {
                                ErrorType = "UnValidateAgeItemList",
                                ItemCode = item.Key
                            });
                            isUnValidateAgeAarray.Add(item.Key, false);
                        }

                    }

                    var json3 = Application.Current.Properties["NotAgeMatched"].ToString();
                    if (!string.IsNullOrEmpty(json3))
                    {
                        foreach (var item in JsonConvert.DeserializeObject<Dictionary<string, bool>>(json3))
                        {
                            lstLiquorError.Add(new LiquorError()
                            {
                                ErrorType = "NotAgeMatched",
                                ItemCode = item.Key
                            });
                            notAgeMatchedArray.Add(item.Key, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// UnavailableDates holds a JSON list of item entries. For B2C users, any listed item is
        /// flagged. For B2B users, only "Dry Fish" items are flagged, and only while the current
        /// time falls inside that day's window. Other user types are never flagged.
        /// </summary>
        private void SearchHolidayWarnings()
        {
            try
            {
                var json = Application.Current.Properties["UnavailableDates"].ToString();

                if (!string.IsNullOrEmpty(json))
                {
                    string UserType = Application.Current.Properties["UserType"].ToString();

                    var holidaylst = JsonConvert.DeserializeObject<List<HoldingTimeModel>>(json);
                    DateTime now = DateTime.Now;

                    foreach (ShoppingCartModel product in viewModel.ShoppingCollection)
                    {
                        foreach (var holidayItem in holidaylst)
                        {
                            if (UserType == "B2C" && holidayItem.ItemCode == product.ItemCode)
                            {
                                lstHolidayError.Add(new HolidayError()
                                {
                                    ErrorType = "B2C",
                                    ItemCode = holidayItem.ItemCode
                                });

                                // Marking the line invalid and breaking stops checking further
                                // entries for this product.
                                product.IsValid = false;
                                break;
                            }

                            if ((UserType == "B2B" && product.ItemClassification == "Dry Fish"
                                && holidayItem.ItemCode == product.ItemCode))
                            {
                                // The window uses today's date plus the entry's time text. For
                                // example, 10:00 to 14:00 flags the item at 12:30 but not at
                                // 15:00, and both ends count.
                                DateTime fromDate = Convert.ToDateTime(now.ToString("yyyy-MM-dd") + " " + holidayItem.FromTime);
                                DateTime toDate = Convert.ToDateTime(now.ToString("yyyy-MM-dd") + " " + holidayItem.ToTime);
                                if ((now >= fromDate) && (now <= toDate))
                                {
                                    lstHolidayError.Add(new HolidayError()
                                    {
                                        ErrorType = "B2B-DryFish",
                                        ItemCode = holidayItem.ItemCode
                                    });

                                    product.IsValid = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception Ex)
            {
                Crashes.TrackError(Ex);
            }



        }
        /// <summary>
        /// Hides the delivery and pickup choices and shows the progress indicator in place of the
        /// validation container.
        /// </summary>
        public void Delind()
        {
            viewModel.DeliveryVisible = false;
            viewModel.PickUpVisible = false;

            progressIndicatorContainer.IsVisible = true;
            validateDeliveryContainer.IsVisible = false;
        }
        #endregion
    }
}
