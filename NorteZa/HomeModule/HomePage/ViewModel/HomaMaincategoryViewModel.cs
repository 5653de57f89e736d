/*
 * Loads and shows the home screen's tabs: Initialize picks the starting tab from the navigation
 * data, fills the home page lists for the pickup store or the delivery address, puts the utility
 * payment data into the shared AppLevelCollections, loads orders or notifications when that tab is
 * open, and then shows any first sign-in banners. Later tab switches go through SelectedTabIndex,
 * which reloads orders or notifications each time one of those tabs is chosen. The commands turn
 * taps on categories, products, banners, utility tiles, orders and notifications into page
 * navigation or popups. LoadHomePageAsync and SetOutlet apply the same rule from Settings: with
 * the pickup flag set, the store id is sent and the delivery address is left empty; without it,
 * the reverse.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.CategoryModule.Model;
using NorteZa.CategoryModule.ViewModel;
using NorteZa.Helpers.Common;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.HomeModule.CampaignPage.ViewModel;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.Order.Model;
using NorteZa.PartialViews.Popups.FulfillmentPopups;
using NorteZa.PartialViews.Popups.NotificationPopups;
using NorteZa.PartialViews.Popups.PremiumCustomerPopups;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Notification.ViewModel;
using NorteZa.UtilityModule.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.HomeModule.HomePage.ViewModel
{
    /// <summary>
    /// Home page: its tabs (home, orders, categories, settings, notifications), and what the home
    /// page call returns for the current store or delivery address (top-level categories,
    /// products on promotion, best sellers, campaign banners), the utility payment categories,
    /// the customer's orders and the notification list. The
    /// navigation parameter, when given, is the name of the tab to open (a
    /// HomeCategoryTabSwitcher member).
    /// </summary>
    public class HomaMaincategoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns every HTTP reply in this class into its reply model; it is set once in the
        /// constructor.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private HomeCategoryTabSwitcher _currentStateText = HomeCategoryTabSwitcher.Home;
        private ObservableCollection<ReferenceDataResult> _categoryList = new ObservableCollection<ReferenceDataResult>();
        private ObservableCollection<NotificationDataResult> _notificationList = new ObservableCollection<NotificationDataResult>();
        private ObservableCollection<ProductModel> _featuredItems = new ObservableCollection<ProductModel>();
        private ObservableCollection<ProductModel> _bestSellers = new ObservableCollection<ProductModel>();
        private ObservableCollection<CampaignBannerList> _banners = new ObservableCollection<CampaignBannerList>();
        private ObservableCollection<OrderListModel> _orders = new ObservableCollection<OrderListModel>();
        /// <summary>
        /// Both heights start at 160 and change only through their setters; nothing in this class
        /// writes them.
        /// </summary>
        private double _viewHeight = 160;
        private double _utilityViewHeight = 160;

        public HomeCategoryTabSwitcher CurrentStateText
        {
            get { return _currentStateText; }
            // The setter has no equality check, so it raises change notices even when the tab is
            // unchanged. Every property computed from the tab is raised here; a new tab flag must
            // be added to this list, or its bindings will not follow.
            set
            {
                _currentStateText = value;
                OnPropertyChanged(nameof(CurrentStateText));
                OnPropertyChanged(nameof(SelectedTabIndex));
                OnPropertyChanged(nameof(IsHomeTab));
                OnPropertyChanged(nameof(IsOrdersTab));
                OnPropertyChanged(nameof(IsCategoriesTab));
                OnPropertyChanged(nameof(IsNotificationsTab));
            }
        }

        public bool IsHomeTab => _currentStateText == HomeCategoryTabSwitcher.Home;

        public bool IsOrdersTab => _currentStateText == HomeCategoryTabSwitcher.Orders;

        public bool IsCategoriesTab => _currentStateText == HomeCategoryTabSwitcher.Categories;

        public bool IsNotificationsTab => _currentStateText == HomeCategoryTabSwitcher.Notifications;

        /// <summary>
        /// The tab view's selected index; the tabs are in HomeCategoryTabSwitcher order.
        /// </summary>
        public int SelectedTabIndex
        {
            // The cast works only while the enum values match the positions of the tabs in the tab
            // view.
            get { return (int)_currentStateText; }
            set
            {
                // An index outside the enum, such as 7 when no member has that value, is ignored.
                // So is the current index, so when the view writes back the index that
                // CurrentStateText has just raised, nothing reloads.
                if (Enum.IsDefined(typeof(HomeCategoryTabSwitcher), value) && value != (int)_currentStateText)
                {
                    CurrentStateText = (HomeCategoryTabSwitcher)value;
                    if (CurrentStateText == HomeCategoryTabSwitcher.Notifications)
                    {
                        // The load is posted to the main thread and not awaited, so the setter
                        // returns at once and the list is replaced when the call finishes. Each
                        // switch to the tab loads the list again.
                        Device.BeginInvokeOnMainThread(async () => await LoadNotificationsAsync());
                    }
                    else if (CurrentStateText == HomeCategoryTabSwitcher.Orders)
                    {
                        // As with notifications, every switch to the orders tab fetches the order
                        // list again.
                        Device.BeginInvokeOnMainThread(async () => await LoadOrdersAsync());
                    }
                }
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

        public ObservableCollection<ProductModel> FeaturedItems
        {
            get { return _featuredItems; }
            set
            {
                _featuredItems = value;
                OnPropertyChanged(nameof(FeaturedItems));
            }
        }

        public ObservableCollection<ProductModel> BestSellers
        {
            get { return _bestSellers; }
            set
            {
                _bestSellers = value;
                OnPropertyChanged(nameof(BestSellers));
            }
        }

        public ObservableCollection<CampaignBannerList> Banners
        {
            get { return _banners; }
            set
            {
                _banners = value;
                OnPropertyChanged(nameof(Banners));
            }
        }

        /// <summary>
        /// The customer's orders, newest first, on the orders tab.
        /// </summary>
        public ObservableCollection<OrderListModel> Orders
        {
            get { return _orders; }
            set
            {
                _orders = value;
                OnPropertyChanged(nameof(Orders));
            }
        }

        /// <summary>
        /// The utility payment categories shown as tiles; filled from the initial utility data.
        /// </summary>
        public ObservableCollection<ReferenceDataResult> UtilityPayments => AppLevelCollections.UtilityPayments;

        public ObservableCollection<NotificationDataResult> NotificationList
        {
            get { return _notificationList; }
            set
            {
                _notificationList = value;
                OnPropertyChanged(nameof(NotificationList));
            }
        }

        public double ViewHeight
        {
            get { return _viewHeight; }
            set
            {
                _viewHeight = value;
                OnPropertyChanged(nameof(ViewHeight));
            }
        }

        public double UtilityViewHeight
        {
            get { return _utilityViewHeight; }
            set
            {
                _utilityViewHeight = value;
                OnPropertyChanged(nameof(UtilityViewHeight));
            }
        }

        public string DefaultCategoryImage => Helpers.Settings.Settings.defaultCategoryImage;
        public string DefaultUtilityImage => Helpers.Settings.Settings.defaultUtilityImage;

        public ICommand CategoryItemTappedCommand { get; set; }
        public ICommand FeaturedItemTappedCommand { get; set; }
        public ICommand DealsItemTappedCommand { get; set; }
        public ICommand CarouselImageTapCommand { get; set; }
        public ICommand UtilityPaymentItemTappedCommand { get; set; }
        public ICommand OrderItemTappedCommand { get; set; }
        public ICommand NotificationItemTappedCommand { get; set; }
        public ICommand RemoveNotificationCommand { get; set; }
        public ICommand NotificationCategorySelectedCommand { get; set; }

        public HomaMaincategoryViewModel(IApiResponseDeserializer apiResponseDeserializer)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            // Featured products and deals share one handler, which can take either a ProductModel
            // or some other object.
            CategoryItemTappedCommand = new Command<ReferenceDataResult>(async (x) => await ExecuteCategoryItemTapped(x));
            FeaturedItemTappedCommand = new Command<object>(async (x) => await ExecuteProductTapped(x));
            DealsItemTappedCommand = new Command<object>(async (x) => await ExecuteProductTapped(x));
            CarouselImageTapCommand = new Command<CampaignBannerList>(async (x) => await ExecuteCarouselImageTapped(x));
            UtilityPaymentItemTappedCommand = new Command<ReferenceDataResult>(async (x) => await ExecuteUtilityPaymentItemTapped(x));
            OrderItemTappedCommand = new Command<OrderListModel>(async (x) => await ExecuteOrderItemTapped(x));
            NotificationItemTappedCommand = new Command<NotificationDataResult>(async (x) => await ExecuteNotificationItemTapped(x));
            RemoveNotificationCommand = new Command<NotificationDataResult>(async (x) => await ExecuteNotificationMenu(x));
            NotificationCategorySelectedCommand = new Command<NotificationDataResult>((x) => ExecuteNotificationCategorySelected(x));
        }

        /// <summary>
        /// navigationData is null (home tab) or a tab name such as "Orders" or "Notifications".
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                // A non-string or unknown name leaves the tab on Home. Enum.TryParse also accepts
                // a numeric string such as "1" and gives that enum value.
                if (navigationData is string tabName && Enum.TryParse(tabName, out HomeCategoryTabSwitcher tab))
                {
                    // Setting CurrentStateText here skips the SelectedTabIndex setter and its
                    // loads, which is why the tab data is loaded explicitly below.
                    CurrentStateText = tab;
                }
                // The loads run one after another. Each load method catches its own errors, so a
                // failed home page call does not stop the utility, order or notification loads.
                await LoadHomePageAsync();
                await LoadUtilityDataAsync();
                if (CurrentStateText == HomeCategoryTabSwitcher.Notifications)
                {
                    await LoadNotificationsAsync();
                }
                else if (CurrentStateText == HomeCategoryTabSwitcher.Orders)
                {
                    await LoadOrdersAsync();
                }
                // Runs last, so any banner opens over a page that is already filled. Errors from
                // the popups reach the catch below.
                await ShowFirstLoginBannersAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// The first sign-in as a premium customer, or the first served by a fulfilment centre
        /// (flags the progress page keeps from the profile), shows its banner once; closing the
        /// banner clears the flag.
        /// </summary>
        private async Task ShowFirstLoginBannersAsync()
        {
            // The premium banner needs both flags. The fulfilment banner has its own check, so
            // both can be pushed in one visit, premium first.
            if (Helpers.Settings.Settings.IsPremiumCustomer && Helpers.Settings.Settings.IsFirstPremiumLogin)
            {
                await PopupNavigation.Instance.PushAsync(new PremiumCustomerBanner(_ => Helpers.Settings.Settings.IsFirstPremiumLogin = false));
            }
            if (Helpers.Settings.Settings.IsFirstFullfilmentCenterLogin)
            {
                await PopupNavigation.Instance.PushAsync(new FulfillmentBanner(_ => Helpers.Settings.Settings.IsFirstFullfilmentCenterLogin = false));
            }
        }

        /// <summary>
        /// Raising the two image properties again makes the bindings re-read Settings, which may
        /// have changed while the page was hidden.
        /// </summary>
        internal void AppearingCurrentPage(EventArgs eventArgs)
        {
            OnPropertyChanged(nameof(DefaultCategoryImage));
            OnPropertyChanged(nameof(DefaultUtilityImage));
        }

        internal async void NavigateToItemSearchPage()
        {
            try
            {
                // An empty text on page 0. SetOutlet then adds the store or the delivery address.
                var searchParams = new SearchRequestParamModel() { freeText = string.Empty, pageNo = 0 };
                SetOutlet(searchParams);
                await NavigationService.NavigateToAsync<ItemSearchPageViewModel>(new SearchNavigationParams(searchParams, SearchType.Default));
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Back on another tab returns to the home tab; back on the home tab asks before leaving.
        /// </summary>
        internal async Task BackClicked()
        {
            // Only the tab changes, through CurrentStateText, so no data is reloaded and nothing
            // is asked.
            if (CurrentStateText != HomeCategoryTabSwitcher.Home)
            {
                CurrentStateText = HomeCategoryTabSwitcher.Home;
                return;
            }
            if (await DialogService.ShowConfirmAsync("Do you want to exit?", "Exit", "Yes", "No"))
            {
                // The page is popped only when the user answers "Yes".
                await NavigationService.PopAsync();
            }
        }

        private async Task LoadHomePageAsync()
        {
            try
            {
                // The finally block hides this dialog on every path. The error branch hides it
                // earlier so the alert is not drawn under the loading mask.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Clear);
                var request = new HomaMaincategoryRequestModel()
                {
                    isAgeVerified = Helpers.Settings.Settings.ageVarificationFlag
                };
                // The unused field is sent as an empty string, not null. SetOutlet follows the
                // same rule.
                if (Helpers.Settings.Settings.pickupFlag)
                {
                    request.deliveryAddressId = string.Empty;
                    request.storeId = Helpers.Settings.Settings.outletIdFlag;
                }
                else
                {
                    request.deliveryAddressId = Helpers.Settings.Settings.deliveryAddressIdFlag;
                    request.storeId = string.Empty;
                }

                var response = await ApiManager.HomeCategories(request);
                // A failed HTTP status leaves the lists as they were and shows nothing.
                if (response.IsSuccessStatusCode)
                {
                    var homePage = await ApiResponseDeserializer.GetResponseDeserialized<HomaMaincategoryResponseModel>(response);
                    if (homePage.isSuccess && homePage.result != null)
                    {
                        // A missing list becomes an empty one, so its view is cleared and not left
                        // holding old items. Each collection is replaced whole, which raises its
                        // change notice.
                        CategoryList = new ObservableCollection<ReferenceDataResult>(homePage.result.mainCategories ?? new System.Collections.Generic.List<ReferenceDataResult>());
                        FeaturedItems = new ObservableCollection<ProductModel>(homePage.result.featuredItems ?? new System.Collections.Generic.List<ProductModel>());
                        BestSellers = new ObservableCollection<ProductModel>(homePage.result.bestSellers ?? new System.Collections.Generic.List<ProductModel>());
                        Banners = new ObservableCollection<CampaignBannerList>(homePage.result.banners ?? new System.Collections.Generic.List<CampaignBannerList>());
                    }
                    else if (homePage.error != null)
                    {
                        DialogService.HideLoading();
                        await DialogService.ShowAlertAsync(homePage.error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Reads the initial utility data into AppLevelCollections, which the utility tiles and the
        /// menu hand to the utility payments page, and keeps its donation card payment mode (the
        /// value of one card, its id and name) in Settings.DonationProperty for the donation page.
        /// </summary>
        private async Task LoadUtilityDataAsync()
        {
            try
            {
                var response = await ApiManager.GetInitialUtilityData(new UtilityInitialDataRequestModel
                {
                    type = Constants.UTILITY_INITIAL_DATA_TYPE,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                });
                // A null response counts as a failure. The shared collections then keep whatever
                // they held before.
                if (response?.IsSuccessStatusCode == true)
                {
                    var utility = await ApiResponseDeserializer.GetResponseDeserialized<UtilityInitialDataResponseModel>(response);
                    if (utility?.isSuccess == true && utility.result != null)
                    {
                        // These collections are static and shared with other pages.
                        // UtilityPayments on this view model only passes this one through, so the
                        // tiles need the notice raised below to bind again.
                        AppLevelCollections.UtilityPayments = new ObservableCollection<ReferenceDataResult>(utility.result.paymentCategories ?? new System.Collections.Generic.List<ReferenceDataResult>());
                        AppLevelCollections.PaymentModes = new ObservableCollection<PaymentModesResultModel>(utility.result.paymentModes ?? new System.Collections.Generic.List<PaymentModesResultModel>());
                        AppLevelCollections.PaymentModeDetails = new ObservableCollection<PaymentModeDetailsResultModel>(utility.result.paymentModeDetails ?? new System.Collections.Generic.List<PaymentModeDetailsResultModel>());
                        OnPropertyChanged(nameof(UtilityPayments));
                        // Only the first mode flagged as a donation card is used. For example, a
                        // mode with id 7 and donationValue 500 is stored as DonationCard {
                        // donationValue = 500, paymentModeID = 7 } with its name. With no such
                        // mode, DonationProperty keeps its earlier value.
                        var donation = AppLevelCollections.PaymentModes.FirstOrDefault(m => m.isDonationCard);
                        if (donation != null)
                        {
                            Helpers.Settings.Settings.DonationProperty = new DonationCard { donationValue = donation.donationValue, paymentModeID = donation.id, paymentModeName = donation.name };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Fills the orders tab from order-service/myorders.
        /// </summary>
        public async Task LoadOrdersAsync()
        {
            try
            {
                // An empty OrderRequestModel is sent as the body.
                var response = await ApiManager.MyOrders(new OrderRequestModel());
                if (response.IsSuccessStatusCode)
                {
                    var orders = await ApiResponseDeserializer.GetResponseDeserialized<Order.ViewModel.OrderListViewModel.OrdersReply>(response);
                    if (orders?.isSuccess == true && orders.result != null)
                    {
                        // The orders are shown in the order the reply lists them. A failed call
                        // keeps the current list.
                        Orders = new ObservableCollection<OrderListModel>(orders.result);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Fills the notifications tab; unread notifications (IsSelected false) show a red dot.
        /// </summary>
        public async Task LoadNotificationsAsync()
        {
            try
            {
                var response = await ApiManager.GetNotification(new NotificationRequestModel());
                if (response.IsSuccessStatusCode)
                {
                    var notifications = await ApiResponseDeserializer.GetResponseDeserialized<NotificationResponseModel>(response);
                    // IsSuccess comes from BaseParentResponseModel, which this reply model
                    // extends.
                    if (notifications.IsSuccess && notifications.Result != null)
                    {
                        // A reload puts new objects in the list, so read marks set on the old rows
                        // are not carried over.
                        NotificationList = new ObservableCollection<NotificationDataResult>(notifications.Result);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task ExecuteCategoryItemTapped(ReferenceDataResult category)
        {
            // A null tap, such as a cleared selection, is ignored.
            if (category == null)
            {
                return;
            }
            await NavigationService.NavigateToAsync<SubCategoryViewModel>(new SubCategoryNavigation() { SubCategory = category });
        }

        /// <summary>
        /// A tapped featured product or deal opens its detail page; anything else opens the item
        /// search for its name.
        /// </summary>
        private async Task ExecuteProductTapped(object item)
        {
            if (item is ProductModel product)
            {
                // The campaign page's converter turns the product into the navigation data that
                // the detail page expects.
                await NavigationService.NavigateToAsync<ItemsDetailViewModel>(CampaignPageViewModel.ToItemsCategoryHomeModel(product));
                return;
            }
            // Reflection reads a public string property named exactly "name". If the item is null
            // or has no such property, name is null and the search runs with a null freeText.
            string name = item?.GetType().GetProperty("name")?.GetValue(item) as string;
            var searchParams = new SearchRequestParamModel() { freeText = name, pageNo = 0 };
            SetOutlet(searchParams);
            await NavigationService.NavigateToAsync<ItemSearchPageViewModel>(new SearchNavigationParams(searchParams, SearchType.Default));
        }

        /// <summary>
        /// A banner opens its campaign's page.
        /// </summary>
        private async Task ExecuteCarouselImageTapped(CampaignBannerList banner)
        {
            // A banner without a campaign id does nothing when tapped.
            if (banner == null || string.IsNullOrEmpty(banner.campaignID))
            {
                return;
            }
            // The campaign id travels in the type field of CustomPageNavigation.
            await NavigationService.NavigateToAsync<CampaignPageViewModel>(new CustomPageNavigation() { type = banner.campaignID });
        }

        /// <summary>
        /// A tapped tile opens its category's own billers, as the utility page's category tap does.
        /// </summary>
        private async Task ExecuteUtilityPaymentItemTapped(ReferenceDataResult utilityType)
        {
            // Only modes whose categoryId equals the tile's id are kept; for tile id "3", only
            // modes with categoryId "3". The full details list is passed, not a filtered one.
            var modes = new ObservableCollection<PaymentModesResultModel>(AppLevelCollections.PaymentModes.Where(m => m.categoryId == utilityType.id));
            await NavigationService.NavigateToAsync<UtilityModule.ViewModel.UtilityPaymentsDetailsViewModel>(new UtilityModule.ViewModel.UtilityPaymentModesNavData(utilityType, modes, AppLevelCollections.PaymentModeDetails));
        }

        /// <summary>
        /// A tapped order opens its detail page, which reads the order's lines.
        /// </summary>
        private async Task ExecuteOrderItemTapped(OrderListModel order)
        {
            if (order == null)
            {
                return;
            }
            await NavigationService.NavigateToAsync<Order.ViewModel.OrderItemDetailedViewModel>(order);
        }

        private async Task ExecuteNotificationItemTapped(NotificationDataResult notification)
        {
            if (notification == null)
            {
                return;
            }
            // The notification is marked read before navigating, so its row is greyed when the
            // user comes back.
            notification.IsSelected = true;
            await NavigationService.NavigateToAsync<NotificationDetailPageViewModel>(notification);
        }

        /// <summary>
        /// The row's menu button opens the action popup, which hands back "VIEWED" (mark as read)
        /// or "DELETE" (take the row off the list).
        /// </summary>
        private async Task ExecuteNotificationMenu(NotificationDataResult notification)
        {
            if (notification != null)
            {
                await PopupNavigation.Instance.PushAsync(new NotificationActionPopup(OnNotificationAction, notification));
            }
        }

        private void OnNotificationAction(string action, NotificationDataResult notification)
        {
            // NotificationDataResult does not override Equals, so IndexOf matches by reference. A
            // notification that is no longer in the list, for example after a reload replaced the
            // rows, is ignored.
            var index = NotificationList.IndexOf(notification);
            if (index < 0)
            {
                return;
            }
            // Any action other than "DELETE" or "VIEWED" changes nothing.
            if (action == "DELETE")
            {
                NotificationList.RemoveAt(index);
            }
            else if (action == "VIEWED")
            {
                notification.IsSelected = true;
                // The row is rebuilt so its read colours follow.
                NotificationList[index] = notification;
            }
        }

        private void ExecuteNotificationCategorySelected(NotificationDataResult notification)
        {
            // The loop runs over a copy of the list. Only the chosen notification ends with
            // IsSelected true; every other row is cleared, and a null argument clears all of them.
            foreach (var item in NotificationList.ToList())
            {
                item.IsSelected = item == notification;
            }
        }

        /// <summary>
        /// Both fields are overwritten, so any earlier store or address in searchParams is replaced
        /// by the current setting.
        /// </summary>
        private static void SetOutlet(SearchRequestParamModel searchParams)
        {
            if (Helpers.Settings.Settings.pickupFlag)
            {
                searchParams.deliveryAddressId = string.Empty;
                searchParams.storeId = Helpers.Settings.Settings.outletIdFlag;
            }
            else
            {
                searchParams.deliveryAddressId = Helpers.Settings.Settings.deliveryAddressIdFlag;
                searchParams.storeId = string.Empty;
            }
        }
    }
}
