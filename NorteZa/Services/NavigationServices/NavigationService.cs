/*
 * Maps each view model type to the page type that displays it, and drives every screen change
 * through the app's current main page. A navigation request looks up the page type in the mapping
 * table, creates the page with its parameterless constructor and resolves the view model from the
 * locator. It then binds the two, hands the parameter to the view model once before display and
 * again through Initialize after the page is shown. Pages are pushed onto an
 * ExtendedNavigationPage when that is the main page; otherwise a new ExtendedNavigationPage
 * wrapping the page becomes the main page. Other members trim, search and pop the navigation stack
 * of Application.Current.MainPage. Most catch blocks report the exception to App Center Crashes
 * and rethrow it; those in RemovePageFromNavigationStack and NavigateToHomePage only report it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using NorteZa.HomeModule.HomePage.View;
using static NorteZa.HomeModule.CataloguesAndDealsPage.View.CataloguesAndDealsPage;
using Microsoft.AppCenter.Crashes;

namespace NorteZa.Services.NavigationServices
{
    /// <summary>
    /// Implements INavigationService; each instance holds its own mapping table, built once in the
    /// constructor.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Key is a view model type and value the page type created for it. Lookups match the exact
        /// Type, so a derived view model needs its own entry.
        /// </summary>
        protected readonly Dictionary<Type, Type> _mappings;

        public NavigationService()
        {
            _mappings = new Dictionary<Type, Type>();
            // The table must be filled before any navigation call, because GetPageTypeForViewModel
            // throws for every key that is not present.
            CreatePageViewModelMappings();

        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so each view model may appear
        /// only once. That exception, like any other here, is reported and rethrown, which makes
        /// the constructor itself fail.
        /// </summary>
        private void CreatePageViewModelMappings()
        {
            try
            {
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityShoppingListViewModel), typeof(AvailabilityChecker.View.AvailabilityShoppingListView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityHomeViewModel), typeof(AvailabilityChecker.View.AvailabilityHomeView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityProductsViewModel), typeof(AvailabilityChecker.View.AvailabilityProductsView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityStoreSelectionViewModel), typeof(AvailabilityChecker.View.AvailabilityStoreSelectionView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityCheckerViewModel), typeof(AvailabilityChecker.View.AvailabilityCheckerPage));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityGpsNearbyStoresViewModel), typeof(AvailabilityChecker.View.AvailabilityGpsNearbyStoresView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityCheckerAddNewStoreViewModel), typeof(AvailabilityChecker.View.AvailabilityCheckerAddNewStoreView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityCheckerAddStoreLandingViewModel), typeof(AvailabilityChecker.View.AvailabilityCheckerAddStoreLandingView));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityCheckerSearchViewModel), typeof(AvailabilityChecker.View.AvailabilityCheckerSearch));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.NearbyLocationSearchPopupViewModel), typeof(AvailabilityChecker.View.NearbyLocationSearchPopupView));
                _mappings.Add(typeof(Onboarding.ViewModel.OnBoardingViewModel), typeof(Onboarding.View.OnBoardingPage));
                _mappings.Add(typeof(UserModule.SignIn.ViewModel.SignInPhonenumViewModel), typeof(UserModule.SignIn.View.SignInPhonenumPage));
                _mappings.Add(typeof(UserModule.OTP.ViewModel.SignInOTPpageViewModel), typeof(UserModule.OTP.View.SignInOTPpage));
                _mappings.Add(typeof(UserModule.SignUp.ViewModel.SignUpPhonenumViewModel), typeof(UserModule.SignUp.View.SignUpPhonenumPage));
                _mappings.Add(typeof(UserModule.OTP.ViewModel.SignUpOTPpageViewModel), typeof(UserModule.OTP.View.SignUpOTPpage));
                _mappings.Add(typeof(UserModule.SignUp.ViewModel.SignUpEmailOTPViewModel), typeof(UserModule.SignUp.View.SignUpEmailOTPView));
                _mappings.Add(typeof(HomeModule.HomePage.ViewModel.HomaMaincategoryViewModel), typeof(HomeModule.HomePage.View.HomaMaincategoryPage));
                _mappings.Add(typeof(HomeModule.HomePage.ViewModel.HomePageViewModel), typeof(HomeModule.HomePage.View.HomePage));
                _mappings.Add(typeof(UserModule.SignUp.ViewModel.SignUpCreateAccountViewModel), typeof(UserModule.SignUp.View.SignUpCreateAccountPage));
                _mappings.Add(typeof(HomeModule.ItemListPage.ViewModel.ItemsCategoryHomeViewModel), typeof(HomeModule.ItemListPage.View.ItemsCategoryHomePage));
                _mappings.Add(typeof(HomeModule.ItemDetailPage.ViewModel.ItemsDetailViewModel), typeof(HomeModule.ItemDetailPage.View.ItemsDetailPage));
                _mappings.Add(typeof(NorteZa.PartialViews.Views.FailPages.ConnectionLost.ViewModel.ConnectionLostViewModel), typeof(NorteZa.PartialViews.Views.FailPages.ConnectionLost.View.ConnectionLostPage));
                _mappings.Add(typeof(NorteZa.PartialViews.Views.FailPages.PageNotFound.ViewModel.PageNotFoundViewModel), typeof(NorteZa.PartialViews.Views.FailPages.PageNotFound.View.PageNotFoundPage));
                _mappings.Add(typeof(NorteZa.PartialViews.Views.FailPages.TransactionFailed.ViewModel.TransactionFailedViewModel), typeof(NorteZa.PartialViews.Views.FailPages.TransactionFailed.View.TransactionFailedPage));
                _mappings.Add(typeof(UserModule.SignUp.ViewModel.SignUpThankyouViewModel), typeof(UserModule.SignUp.View.SignUpThankyouPage));
                _mappings.Add(typeof(UserModule.Delivery.ViewModel.DeliveryPickupViewModel), typeof(UserModule.Delivery.View.DeliveryPickupPage));
                _mappings.Add(typeof(HomeModule.ItemSearchPage.ViewModel.ItemSearchPageViewModel), typeof(HomeModule.ItemSearchPage.View.ItemSearchPage));
                _mappings.Add(typeof(PartialViews.Views.ProgressIndicatorPage.ViewModel.ProgressIndicatorPageViewModel), typeof(PartialViews.Views.ProgressIndicatorPage.View.ProgressIndicatorPage));
                _mappings.Add(typeof(UserModule.Delivery.ViewModel.SetupDeliveryInfoPageViewModel), typeof(UserModule.Delivery.View.SetupDeliveryInfoPage));
                _mappings.Add(typeof(UserModule.Delivery.ViewModel.SetupDeliveryInfoDetailPageViewModel), typeof(UserModule.Delivery.View.SetupDeliveryInfoDetailPage));

                _mappings.Add(typeof(UserModule.Delivery.ViewModel.ThankyouStratShopingViewModel), typeof(UserModule.Delivery.View.ThankyouStratShopingPage));
                _mappings.Add(typeof(ShopingCart.ViewModel.ShoppingCartViewModel), typeof(ShopingCart.View.ShoppingCartPage));
                _mappings.Add(typeof(UserModule.Delivery.ViewModel.StorePickupViewModel), typeof(UserModule.Delivery.View.StorePickupPage));
                _mappings.Add(typeof(UserModule.Delivery.ViewModel.SetupDeliveryInfoDetailRecipientPageViewModel), typeof(UserModule.Delivery.View.SetupDeliveryInfoDetailRecipientPage));
                _mappings.Add(typeof(CartModule.CheckOutPage.ViewModel.SelectPaymentTypePageViewModel), typeof(CartModule.CheckOutPage.View.SelectPaymentTypePage));

                _mappings.Add(typeof(CartModule.CheckOutPage.ViewModel.AfterCheckoutThankYouPageViewModel), typeof(CartModule.CheckOutPage.View.AfterCheckoutThankYouPage));


                _mappings.Add(typeof(CartModule.TempWebViewPage.ViewModel.PaymentWebViewPageViewModel), typeof(CartModule.TempWebViewPage.View.PaymentWebViewPage));
                _mappings.Add(typeof(UserModule.Profile.ViewModel.ProfileUpdatePageViewModel), typeof(UserModule.Profile.View.ProfileUpdatePage));


                _mappings.Add(typeof(Order.ViewModel.OrderListViewModel), typeof(Order.View.OrderListPage));
                _mappings.Add(typeof(Order.ViewModel.OrderItemDetailedViewModel), typeof(Order.View.OrderItemDetailedPage));
                _mappings.Add(typeof(Feedback.ViewModel.FeedbackViewModel), typeof(Feedback.View.FeedbackView));
                _mappings.Add(typeof(HomeModule.ItemDetailPage.ViewModel.ItemsDetailParalexViewModel), typeof(HomeModule.ItemDetailPage.View.ItemsDetailParalexPage));


                _mappings.Add(typeof(CartModule.CheckOutPage.ViewModel.SelectCardPaymentViewModel), typeof(CartModule.CheckOutPage.View.SelectCardPaymentPage));
                _mappings.Add(typeof(CartModule.CheckOutPage.ViewModel.CardDetailsViewModel), typeof(CartModule.CheckOutPage.View.CardDetailsPage));
                _mappings.Add(typeof(CartModule.ContactlessDelivery.ViewModel.ContactlessDeliveryOptionViewModel), typeof(CartModule.ContactlessDelivery.View.ContactlessDeliveryOptionPage));
                // Keys and values need not share a namespace: this view model from the
                // CheckOutPage namespace is shown by a page from the DateTimeSelection namespace.
                _mappings.Add(typeof(CartModule.CheckOutPage.ViewModel.DateTimeSelectionViewModel), typeof(CartModule.DateTimeSelection.View.DeliveryTimeSelectionPage));
                _mappings.Add(typeof(UserModule.Delivery.ViewModel.ChangeDeliveryLocationViewModel), typeof(UserModule.Delivery.View.ChangeDeliveryLocation));
                _mappings.Add(typeof(CartModule.CheckOutPage.ViewModel.CheckoutClickNCollectViewModel), typeof(CartModule.CheckOutPage.View.CheckoutClickNCollectPage));

                _mappings.Add(typeof(CategoryModule.ViewModel.SubCategoryViewModel), typeof(CategoryModule.View.SubCategoryView));

                _mappings.Add(typeof(UtilityModule.ViewModel.UtilityPaymentsViewModel), typeof(UtilityModule.View.UtilityPaymentsPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.UtilityPaymentsDetailsViewModel), typeof(UtilityModule.View.UtilityPaymentsDetailsPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.UtilityAddToPaymentViewModel), typeof(UtilityModule.View.UtilityAddToPaymentPage));

                _mappings.Add(typeof(UtilityModule.ViewModel.MyPaymentsViewModel), typeof(UtilityModule.View.MyPaymentsPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.MyPaymentsDetailsViewModel), typeof(UtilityModule.View.MyPaymentsDetailsPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.MyTemplatesViewModel), typeof(UtilityModule.View.MyTemplatesPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.MyTemplatesEmptyViewModel), typeof(UtilityModule.View.MyTemplatesEmptyPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.MyTemplatesEditViewModel), typeof(UtilityModule.View.MyTemplatesEditPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.MyTransactionViewModel), typeof(UtilityModule.View.MyTransactionPage));
                _mappings.Add(typeof(UtilityModule.ViewModel.MyTransactionDetailsPageViewModel), typeof(UtilityModule.View.MyTransactionDetailsPage));

                // The same table serves popups. Any type reached through NavigateToPopupAsync must
                // derive from PopupPage, because CreateAndBindPopupPage casts the created instance
                // to it.
                _mappings.Add(typeof(PartialViews.Popups.DateRangePopups.DateRangePopupPageViewModel), typeof(PartialViews.Popups.DateRangePopups.DateRangePopupPage));

                _mappings.Add(typeof(HomeModule.MenuWebPage.ViewModel.MenuWebPageViewModel), typeof(HomeModule.MenuWebPage.View.MenuWebPage));
                _mappings.Add(typeof(NorteZa.Menu.ViewModel.ContactUsViewModel), typeof(NorteZa.Menu.View.ContactUsView));
                _mappings.Add(typeof(HomeModule.CataloguesAndDealsPage.ViewModel.CataloguesAndDealsPageViewModel), typeof(HomeModule.CataloguesAndDealsPage.View.CataloguesAndDealsPage));
                _mappings.Add(typeof(HomeModule.CataloguesAndDealsPage.ViewModel.CataloguesAndDealsWebViewPageViewModel), typeof(HomeModule.CataloguesAndDealsPage.View.CataloguesAndDealsWebViewPage));
                _mappings.Add(typeof(NexusModule.NexusRegistration.ViewModel.NexusRegistrationInfoViewModel), typeof(NexusModule.NexusRegistration.View.NexusRegistrationInfo));
                _mappings.Add(typeof(CartModule.RefundOptionPage.ViewModel.RefundOptionDeliveryViewModel), typeof(CartModule.RefundOptionPage.View.RefundOptionDeliveryPage));

                _mappings.Add(typeof(NexusModule.NexusRegistration.ViewModel.NexusRegistrationTermsAndConditionsViewModel), typeof(NexusModule.NexusRegistration.View.NexusRegistrationTermsAndConditions));
                _mappings.Add(typeof(NexusModule.NexusRegistration.ViewModel.NexusRegistrationViewModel), typeof(NexusModule.NexusRegistration.View.NexusRegistration));

                _mappings.Add(typeof(PartialViews.Popups.NexusPopups.NexusRegistrationPopup.NexusRegistrationMembershipConfirmationViewModel), typeof(PartialViews.Popups.NexusPopups.NexusRegistrationPopup.NexusRegistrationMembershipConfirmation));
                _mappings.Add(typeof(PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup.NexusRegistrationNotificationViewModel), typeof(PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup.NexusRegistrationNotification));

                _mappings.Add(typeof(NexusModule.NexusRedemption.ViewModel.NexusRedemptionViewModel), typeof(NexusModule.NexusRedemption.View.NexusRedemptionPage));
                _mappings.Add(typeof(NexusModule.NexusRedemption.ViewModel.NexusOTPViewModel), typeof(NexusModule.NexusRedemption.View.NexusOTPpage));
                _mappings.Add(typeof(HomeModule.ItemSearchPage.ViewModel.PriceFilterPageViewModel), typeof(HomeModule.ItemSearchPage.View.PriceFilterPage));
                _mappings.Add(typeof(AvailabilityChecker.ViewModel.AvailabilityCheckerRetryViewModel), typeof(AvailabilityChecker.View.AvailabilityCheckerRetryPage));
                _mappings.Add(typeof(ShopingCart.ViewModel.SaveCartViewModel), typeof(ShopingCart.View.SaveCartPage));
                _mappings.Add(typeof(ShopingCart.ViewModel.CartItemViewModel), typeof(ShopingCart.View.CartItemPage));
                _mappings.Add(typeof(UserModule.Notification.ViewModel.NotificationDetailPageViewModel), typeof(UserModule.Notification.View.NotificationDetailPage));

                _mappings.Add(typeof(HomeModule.CampaignPage.ViewModel.CampaignPageViewModel), typeof(HomeModule.CampaignPage.View.CampaignPage));
                _mappings.Add(typeof(HomeModule.BrandsPage.ViewModel.BrandsPageViewModel), typeof(HomeModule.BrandsPage.View.BrandsPage));
                _mappings.Add(typeof(HomeModule.DonationCardPage.DonationCardViewModel), typeof(HomeModule.DonationCardPage.DonationPage));
                _mappings.Add(typeof(HomeModule.MenuWebPage.ViewModel.ConditionWebPageViewModel), typeof(HomeModule.MenuWebPage.View.ConditionWebPage));
                _mappings.Add(typeof(LMDModule.ViewModel.AddressPageViewModel), typeof(LMDModule.View.AddressPage));
                _mappings.Add(typeof(LMDModule.ViewModel.MapPageViewModel), typeof(LMDModule.View.MapPage));
                

            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Chooses the first screen from two stored flags. On first launch or after sign-out,
        /// onboarding becomes the new root. A signed-in user gets the progress indicator page, with
        /// the parameter "NOTIFICATION" when hasNotification is true and "SSO" otherwise.
        /// </summary>
        public async Task InitializeAsync(bool hasNotification)
        {
            try
            {
                // firstTimeFlag is checked first, so it wins over isSignout when both are set.
                if (Helpers.Settings.Settings.firstTimeFlag)
                {
                    await NavigateToAsync<Onboarding.ViewModel.OnBoardingViewModel>();
                }
                else
                {
                    if (!Helpers.Settings.Settings.isSignout)
                    {
                        // The string reaches both PreInitializeParameters and Initialize of the
                        // progress indicator view model. Since it is not a bool, the page always
                        // goes through NavigateToPage: pushed, or made root if there is no
                        // navigation page yet.
                        if (hasNotification)
                            await NavigateToAsync<PartialViews.Views.ProgressIndicatorPage.ViewModel.ProgressIndicatorPageViewModel>("NOTIFICATION");
                        else
                            await NavigateToAsync<PartialViews.Views.ProgressIndicatorPage.ViewModel.ProgressIndicatorPageViewModel>("SSO");
                    }
                    else
                    {
                        await NavigateToAsync<Onboarding.ViewModel.OnBoardingViewModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// The four overloads differ only in how the type and parameter are supplied. The generic
        /// forms restrict the type to BaseAbstractViewModel at compile time. The Type forms accept
        /// any type and fail at run time when it is not in the mapping table.
        /// </summary>
        public Task NavigateToAsync<TViewModel>() where TViewModel : BaseAbstractViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), null);
        }

        public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : BaseAbstractViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter);
        }

        public Task NavigateToAsync(Type viewModelType)
        {
            return InternalNavigateToAsync(viewModelType, null);
        }

        public Task NavigateToAsync(Type viewModelType, object parameter)
        {
            return InternalNavigateToAsync(viewModelType, parameter);
        }

        /// <summary>
        /// Has no type constraint; an unmapped or non-popup type fails inside
        /// CreateAndBindPopupPage.
        /// </summary>
        public Task NavigateToPopupAsync<TViewModel>(object parameter)
        {
            return InternalNavigateToPopupAsync(typeof(TViewModel), parameter);
        }

        /// <summary>
        /// Creates and binds the page, shows it according to the parameter and the page kind, then
        /// awaits the view model's Initialize with the same parameter. Initialize therefore runs
        /// only after the page has been pushed or set as main page.
        /// </summary>
        private async Task InternalNavigateToAsync(Type viewModelType, object parameter)
        {
            try
            {
                Page page = CreateAndBindPage(viewModelType, parameter);
                                
                // A bool parameter acts as a show flag: true pushes the page, while false leaves
                // it created and bound but never displayed, though Initialize below still runs.
                // This check comes before the onboarding check, so an onboarding page navigated
                // with a bool is pushed rather than made root.
                if (parameter is bool)
                {
                    if ((bool)parameter == true)
                    {
                        await NavigateToPage(page);
                    }
                }
                else if (page is Onboarding.View.OnBoardingPage)
                {
                    // Onboarding replaces the whole main page with a fresh navigation page,
                    // dropping the previous stack.
                    SetMainPage(page);
                }
                else
                {
                    await NavigateToPage(page);
                }
                // An exception from Initialize is reported and rethrown to the caller after the
                // page is already on screen.
                await (page.BindingContext as BaseViewModel).Initialize(parameter);
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }

        }

        /// <summary>
        /// Same sequence for Rg.Plugins.Popup pages: create and bind, push onto the popup stack,
        /// then await Initialize with the same parameter.
        /// </summary>
        private async Task InternalNavigateToPopupAsync(Type viewModelType, object parameter)
        {
            try
            {
                PopupPage page = CreateAndBindPopupPage(viewModelType, parameter);
                await NavigateToPopupPage(page);
                await (page.BindingContext as BaseViewModel).Initialize(parameter);
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }

        }

        /// <summary>
        /// Builds the page and view model for one navigation. The page type comes from the mapping
        /// table and is instantiated through its public parameterless constructor; the view model
        /// comes from the dependency locator. BindingContext is set and PreInitializeParameters is
        /// called before the page is returned, so the view model holds the parameter before the
        /// page appears.
        /// </summary>
        protected Page CreateAndBindPage(Type viewModelType, object parameter)
        {
            try
            {
                Type pageType = GetPageTypeForViewModel(viewModelType);
                Page page = null;
                if (pageType == null)
                {
                    throw new Exception($"Mapping type for {viewModelType} is not a page");
                }
                try
                {
                    // The as cast yields null when the mapped type is not a Page, and the
                    // BindingContext assignment below then throws NullReferenceException.
                    page = Activator.CreateInstance(pageType) as Page;
                    BaseViewModel viewModel = Locator.Instance.Resolve(viewModelType) as BaseViewModel;
                    page.BindingContext = viewModel;
                    viewModel.PreInitializeParameters(parameter);
                    // This subscription lets OnAppearing forward every appearance of the page to
                    // its view model.
                    page.Appearing += OnAppearing;
                }
                catch (Exception)
                {
                    // Rethrows unchanged. The outer catch then reports it, and callers such as
                    // InternalNavigateToAsync report the same exception again as it passes through
                    // their own catch blocks.
                    throw;
                }
                return page;
            }
            catch (Exception ex)
            {

                TrackError(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Popup counterpart of CreateAndBindPage with the same order of steps; the mapped type
        /// must derive from PopupPage.
        /// </summary>
        protected PopupPage CreateAndBindPopupPage(Type viewModelType, object parameter)
        {
            try
            {
                Type pageType = GetPageTypeForViewModel(viewModelType);
                PopupPage popupPage = null;
                if (pageType == null)
                {
                    throw new Exception($"Mapping type for {viewModelType} is not a page");
                }
                try
                {
                    popupPage = Activator.CreateInstance(pageType) as PopupPage;
                    BaseViewModel viewModel = Locator.Instance.Resolve(viewModelType) as BaseViewModel;
                    popupPage.BindingContext = viewModel;
                    viewModel.PreInitializeParameters(parameter);
                    popupPage.Appearing += OnAppearing;
                }
                catch (Exception)
                {
                    throw;
                }
                return popupPage;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Exact-type lookup in _mappings. An unmapped view model raises KeyNotFoundException,
        /// which is reported here and rethrown to every caller up the chain.
        /// </summary>
        protected Type GetPageTypeForViewModel(Type viewModelType)
        {
            try
            {
                if (!_mappings.ContainsKey(viewModelType))
                {
                    throw new KeyNotFoundException($"No map for ${viewModelType} was found on navigation mappings");
                }
                return _mappings[viewModelType];
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Pushes onto the existing ExtendedNavigationPage when that is the main page. For any
        /// other main page, including null at startup, the page becomes the root of a new
        /// ExtendedNavigationPage.
        /// </summary>
        private async Task NavigateToPage(Page page)
        {
            try
            {
                if (Application.Current.MainPage is Controls.ExtendedNavigationPage navigationPage)
                {
                    await navigationPage.PushAsync(page);
                }
                else
                {
                    SetMainPage(page);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Popups are pushed only when the main page is an ExtendedNavigationPage. Otherwise
        /// nothing is shown, yet InternalNavigateToPopupAsync still runs Initialize on the view
        /// model.
        /// </summary>
        private async Task NavigateToPopupPage(PopupPage page)
        {
            try
            {
                if (Application.Current.MainPage is Controls.ExtendedNavigationPage navigationPage)
                {
                    await PopupNavigation.Instance.PushAsync(page);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Replaces Application.Current.MainPage, so the previous stack is dropped and the given
        /// page becomes the only entry.
        /// </summary>
        private void SetMainPage(Page page)
        {
            try
            {
                Application.Current.MainPage = new Controls.ExtendedNavigationPage(page);
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Does nothing when the main page is not an ExtendedNavigationPage.
        /// </summary>
        public async Task PopAsync(bool animate = true)
        {
            try
            {
                if (Application.Current.MainPage is Controls.ExtendedNavigationPage navigationPage)
                {
                    await navigationPage.PopAsync(animate);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Sends exceptions to App Center Crashes; every catch block in this class goes through it.
        /// </summary>
        private static void TrackError(Exception ex)
        {
            Crashes.TrackError(ex);
        }
        /// <summary>
        /// Clears every page below the top one, leaving only the current page. The count is read
        /// once and the bottom page (index 0) is removed count - 1 times. For example, [A, B, C]
        /// loses A and then B, leaving [C]. Returns an already completed task.
        /// </summary>
        public virtual Task RemoveBackStackAsync()
        {
            var mainPage = Application.Current.MainPage;

            if (mainPage != null)
            {
                var navigationStackCount = mainPage.Navigation.NavigationStack.Count;

                for (int i = 0; i < navigationStackCount - 1; i++)
                {
                    var page = mainPage.Navigation.NavigationStack[0];

                    mainPage.Navigation.RemovePage(page);
                }
            }

            return Task.FromResult(true);
        }
        /// <summary>
        /// Scans from the bottom up to, but not including, the top page, so the page on screen is
        /// never matched; for [A, B, C], only A and B are compared. Compares exact runtime types,
        /// so subclasses do not count. Contains no await, so it runs synchronously.
        /// </summary>
        public async Task<bool> IsPageAvailableInStack(Type pageType)
        {
            var mainPage = Application.Current.MainPage;

            if (mainPage != null)
            {
                var navigationStackCount = mainPage.Navigation.NavigationStack.Count;

                for (int i = 0; i < navigationStackCount - 1; i++)
                {
                    if (mainPage.Navigation.NavigationStack[i].GetType() == pageType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Walks from the top down, removing each page until one of exactly pageType is found,
        /// which then remains on top. With [A, P, B, C] and P as the target, C and then B are
        /// removed. If no page matches, RemovePage is called for every page in the stack.
        /// </summary>
        public async Task PopToPage(Type pageType)
        {
            var mainPage = Application.Current.MainPage;

            if (mainPage != null)
            {
                var navigationStackCount = mainPage.Navigation.NavigationStack.Count;

                for (int i = navigationStackCount - 1; i >= 0; i--)
                {
                    var page = mainPage.Navigation.NavigationStack[i];
                    if (page.GetType() == pageType)
                    {
                        break;
                    }

                    mainPage.Navigation.RemovePage(page);
                }
            }
        }

        /// <summary>
        /// When a page of pageType is already in the stack, removes pages from the bottom until
        /// that page is at index 0, then pops the top page once and stops. For example, [A, P, B]
        /// removes A and pops B, leaving [P]. When no such page exists, it navigates to
        /// viewModelType as a new page instead.
        /// </summary>
        public async Task NavigateToSpecificPage(Type pageType, Type viewModelType)
        {
            var mainPage = Application.Current.MainPage;
            if (mainPage != null)
            {
                var specificPageList = mainPage.Navigation.NavigationStack.Where(s => s.GetType() == pageType).ToList();

                if (specificPageList != null && specificPageList.Count > 0)
                {
                    var navigationStackCount = mainPage.Navigation.NavigationStack.Count;

                    // The bound uses the count taken before any removal, so a stack with a single
                    // page runs no iterations.
                    for (int i = 0; i < navigationStackCount - 1; i++)
                    {
                        var page = mainPage.Navigation.NavigationStack[0];

                        if (page.GetType() != pageType)
                        {
                            mainPage.Navigation.RemovePage(page);
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PopAsync();
                            break;
                        }
                    }
                }
                else
                {
                    await NavigateToAsync(viewModelType);
                }
            }
        }
        /// <summary>
        /// Removes the page of the given type from the stack, or pops the top page when none is
        /// found. SingleOrDefault throws InvalidOperationException when more than one page of that
        /// type is present. That exception, and any other, is only reported and never reaches the
        /// caller.
        /// </summary>
        public async Task RemovePageFromNavigationStack(System.Type page)
        {
            try
            {
                var mainPage = Application.Current.MainPage;
                var desiredPage = mainPage.Navigation.NavigationStack.Where(s => s.GetType() == page).ToList().SingleOrDefault();
                if (desiredPage != null && desiredPage.GetType() == page)
                {
                    desiredPage.Navigation.RemovePage(desiredPage);
                }
                else
                {
                    await mainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Returns to the first HomaMaincategoryPage in the stack by removing the pages above it
        /// and popping the last of them. Does nothing when no such page exists, and exceptions are
        /// only reported.
        /// </summary>
        public async Task NavigateToHomePage()
        {
            try
            {
                var mainPage = Application.Current.MainPage;
                if (mainPage.Navigation.NavigationStack.Any(p => p is HomaMaincategoryPage))
                {
                    // This is the index just above home. With [A, H, B, C, D], H sits at 1, so
                    // homePageIndex is 2 and the count is 5. The loop runs for i = 4 and 3,
                    // removing B and then C to leave [A, H, D], and the check below then pops D.
                    int homePageIndex = mainPage.Navigation.NavigationStack.IndexOf(mainPage.Navigation.NavigationStack.FirstOrDefault(p => p is HomaMaincategoryPage)) + 1;
                    int statckCount = mainPage.Navigation.NavigationStack.Count;
                    for (int i = statckCount - 1; i > homePageIndex; i--)
                    {
                        // Always removes the page directly above home, because the remaining pages
                        // shift down one place after each removal.
                        var pageremove = mainPage.Navigation.NavigationStack[homePageIndex];
                        mainPage.Navigation.RemovePage(pageremove);
                    }
                    // Compares against the count taken before the removals, so it is true whenever
                    // any page sat above home. With [A, H], both values are 2 and nothing is
                    // popped.
                    if (homePageIndex < statckCount)
                        await mainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Removes the page just below the top one, so [A, B, C] becomes [A, C]; stacks with fewer
        /// than two pages are left unchanged.
        /// </summary>
        public Task RemoveLastFromBackStackAsync()
        {
            var mainPage = Application.Current.MainPage;

            if (mainPage != null && mainPage.Navigation.NavigationStack.Count != 0 && mainPage.Navigation.NavigationStack.Count >= 2)
            {
                mainPage.Navigation.RemovePage(mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 2]);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Attached to every page built by CreateAndBindPage or CreateAndBindPopupPage, and
        /// forwards each Appearing event to the view model's OnAppearing. As an async void handler,
        /// an exception rethrown here reaches no awaiting caller and is raised on the UI
        /// synchronization context.
        /// </summary>
        async void OnAppearing(object sender, EventArgs e)
        {
            try
            {
                if (sender is Page page && page.BindingContext is BaseAbstractViewModel viewModel)
                {
                    await viewModel.OnAppearing();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw;
            }
        }
    }
}
