/*
 * Sets up Autofac dependency injection for the app through one shared object. The constructor
 * registers the view models so that each request gets a new instance. It registers the services
 * and view-model repository services as singletons behind their interfaces, plus an open generic
 * repository and a named remote request. Callers may add more registrations with the Register
 * overloads. They must then call Build before any Resolve, because the resolve methods read the
 * container that Build assigns.
 */
using NorteZa.HomeModule.CampaignPage.ViewModel;
using NorteZa.HomeModule.ItemListPage.ViewModel;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.UserModule.Profile.ViewModel;
using System;
using Autofac;
using NorteZa.AvailabilityChecker.ViewModel;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.ContactlessDelivery.ViewModel;
using NorteZa.CartModule.RefundOptionPage.ViewModel;
using NorteZa.CartModule.TempWebViewPage.ViewModel;
using NorteZa.CategoryModule.ViewModel;
using NorteZa.Feedback.ViewModel;
using NorteZa.HomeModule.BrandsPage.ViewModel;
using NorteZa.HomeModule.CataloguesAndDealsPage.ViewModel;
using NorteZa.HomeModule.DonationCardPage;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.LMDModule.ViewModel;
using NorteZa.Menu.ViewModel;
using NorteZa.NexusModule.NexusRedemption.ViewModel;
using NorteZa.NexusModule.NexusRegistration.ViewModel;
using NorteZa.Onboarding.ViewModel;
using NorteZa.Order.ViewModel;
using NorteZa.PartialViews.Popups.DateRangePopups;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationPopup;
using NorteZa.PartialViews.Views.FailPages.ConnectionLost.ViewModel;
using NorteZa.PartialViews.Views.FailPages.PageNotFound.ViewModel;
using NorteZa.PartialViews.Views.FailPages.TransactionFailed.ViewModel;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.ViewModel;
using NorteZa.Services.AuthService;
using NorteZa.Services.CalculationServices.CartCalculationService;
using NorteZa.Services.CalculationServices.UtilityCalculationService;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.Common;
using NorteZa.Services.CountdownService;
using NorteZa.Services.DBServices;
using NorteZa.Services.DialogServices;
using NorteZa.Services.GuestUserPopupService;
using NorteZa.Services.LocalizationService;
using NorteZa.Services.LocationServices;
using NorteZa.Services.NavigationServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.NetworkServices.RemoteRquest;
using NorteZa.Services.PaymentServices.PaymentDetailsService;
using NorteZa.Services.ProfileAndNexusService;
using NorteZa.Services.PromotionServices;
using NorteZa.Services.RepositoryServices;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Services.TimeService;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.Notification.ViewModel;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.UserModule.SignUp.ViewModel;
using NorteZa.UtilityModule.ViewModel;

namespace NorteZa.Utills.DependencyInjection
{
    /// <summary>
    /// Wraps one Autofac builder and the container built from it. Registering happens on the
    /// builder and resolving happens on the container, so the two phases are separated by Build.
    /// </summary>
    public class Locator
    {
        /// <summary>
        /// Stays null until Build runs. Every Resolve overload dereferences it, so resolving can
        /// only happen after Build.
        /// </summary>
        private IContainer _container;
        /// <summary>
        /// Collects every registration from the constructor and from the Register methods. Anything
        /// added after Build does not reach the container that Build produced.
        /// </summary>
        private ContainerBuilder _containerBuilder;
        /// <summary>
        /// Created when the type is initialized, which runs the constructor. All constructor
        /// registrations therefore exist before any caller reads Instance. The constructor is
        /// public, so another Locator would have its own separate builder and container.
        /// </summary>
        private static readonly Locator _instance = new Locator();


        /// <summary>
        /// Returns the shared object created above. Build still has to be called on it once before
        /// resolving.
        /// </summary>
        public static Locator Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Only fills the builder and does not build the container, which leaves room for callers
        /// to add registrations first.
        /// </summary>
        public Locator()
        {
            _containerBuilder = new ContainerBuilder();

            // A plain RegisterType with no As or lifetime makes Autofac expose the type as itself
            // with its default per-dependency lifetime. Each Resolve of a view model below returns
            // a fresh object, so view models share no state through the container.
            _containerBuilder.RegisterType<AvailabilityShoppingListViewModel>();
            _containerBuilder.RegisterType<AvailabilityHomeViewModel>();
            _containerBuilder.RegisterType<AvailabilityProductsViewModel>();
            _containerBuilder.RegisterType<AvailabilityStoreSelectionViewModel>();
            _containerBuilder.RegisterType<AvailabilityCheckerViewModel>();
            _containerBuilder.RegisterType<AvailabilityGpsNearbyStoresViewModel>();
            _containerBuilder.RegisterType<AvailabilityCheckerAddNewStoreViewModel>();
            _containerBuilder.RegisterType<AvailabilityCheckerAddStoreLandingViewModel>();
            _containerBuilder.RegisterType<AvailabilityCheckerSearchViewModel>();
            _containerBuilder.RegisterType<NearbyLocationSearchPopupViewModel>();

            _containerBuilder.RegisterType<OnBoardingViewModel>();
            _containerBuilder.RegisterType<SignInPhonenumViewModel>();
            _containerBuilder.RegisterType<SignInOTPpageViewModel>();
            _containerBuilder.RegisterType<SignUpPhonenumViewModel>();
            _containerBuilder.RegisterType<SignUpOTPpageViewModel>();
            _containerBuilder.RegisterType<SignUpEmailOTPViewModel>();
            _containerBuilder.RegisterType<HomaMaincategoryViewModel>();
            _containerBuilder.RegisterType<HomePageViewModel>();
            _containerBuilder.RegisterType<SignUpCreateAccountViewModel>();
            _containerBuilder.RegisterType<ItemsCategoryHomeViewModel>();
            _containerBuilder.RegisterType<ItemsDetailViewModel>();

            _containerBuilder.RegisterType<ConnectionLostViewModel>();
            _containerBuilder.RegisterType<PageNotFoundViewModel>();
            _containerBuilder.RegisterType<TransactionFailedViewModel>();
            _containerBuilder.RegisterType<SignUpThankyouViewModel>();
            _containerBuilder.RegisterType<DeliveryPickupViewModel>();
            _containerBuilder.RegisterType<ItemSearchPageViewModel>();
            _containerBuilder.RegisterType<ProgressIndicatorPageViewModel>();
            _containerBuilder.RegisterType<SetupDeliveryInfoPageViewModel>();
            _containerBuilder.RegisterType<SetupDeliveryInfoDetailPageViewModel>();
            _containerBuilder.RegisterType<SetupDeliveryInfoDetailRecipientPageViewModel>();

            _containerBuilder.RegisterType<ThankyouStratShopingViewModel>();
            _containerBuilder.RegisterType<ShoppingCartViewModel>();
            _containerBuilder.RegisterType<StorePickupViewModel>();
            _containerBuilder.RegisterType<SelectPaymentTypePageViewModel>();
            _containerBuilder.RegisterType<AfterCheckoutThankYouPageViewModel>();
            _containerBuilder.RegisterType<PaymentWebViewPageViewModel>();
            _containerBuilder.RegisterType<ProfileUpdatePageViewModel>();
            _containerBuilder.RegisterType<OrderListViewModel>();
            _containerBuilder.RegisterType<OrderItemDetailedViewModel>();
            _containerBuilder.RegisterType<FeedbackViewModel>();
            _containerBuilder.RegisterType<ItemsDetailParalexViewModel>();
            _containerBuilder.RegisterType<SelectCardPaymentViewModel>();
            _containerBuilder.RegisterType<CardDetailsViewModel>();
            _containerBuilder.RegisterType<ChangeDeliveryLocationViewModel>();
            _containerBuilder.RegisterType<CheckoutClickNCollectViewModel>();
            _containerBuilder.RegisterType<ContactlessDeliveryOptionViewModel>();
            _containerBuilder.RegisterType<DateTimeSelectionViewModel>();

            _containerBuilder.RegisterType<UtilityPaymentsViewModel>();
            _containerBuilder.RegisterType<UtilityPaymentsDetailsViewModel>();
            _containerBuilder.RegisterType<UtilityAddToPaymentViewModel>();
            _containerBuilder.RegisterType<MyPaymentsViewModel>();
            _containerBuilder.RegisterType<MyPaymentsDetailsViewModel>();
            _containerBuilder.RegisterType<MyTemplatesViewModel>();
            _containerBuilder.RegisterType<MyTemplatesEmptyViewModel>();
            _containerBuilder.RegisterType<MyTemplatesEditViewModel>();
            _containerBuilder.RegisterType<MyTransactionViewModel>();
            _containerBuilder.RegisterType<MyTransactionDetailsPageViewModel>();

            _containerBuilder.RegisterType<MenuWebPageViewModel>();
            _containerBuilder.RegisterType<ContactUsViewModel>();

            _containerBuilder.RegisterType<CataloguesAndDealsPageViewModel>();
            _containerBuilder.RegisterType<CataloguesAndDealsWebViewPageViewModel>();
            _containerBuilder.RegisterType<NexusRegistrationInfoViewModel>();
            _containerBuilder.RegisterType<RefundOptionDeliveryViewModel>();
            _containerBuilder.RegisterType<NexusRegistrationTermsAndConditionsViewModel>();
            _containerBuilder.RegisterType<NexusRegistrationViewModel>();
            _containerBuilder.RegisterType<SaveCartViewModel>();
            _containerBuilder.RegisterType<CartItemViewModel>();
            _containerBuilder.RegisterType<NotificationDetailPageViewModel>();
            _containerBuilder.RegisterType<CampaignPageViewModel>();
            _containerBuilder.RegisterType<BrandsPageViewModel>();
            _containerBuilder.RegisterType<DonationCardViewModel>();
            _containerBuilder.RegisterType<ConditionWebPageViewModel>();

            _containerBuilder.RegisterType<SubCategoryViewModel>();
            _containerBuilder.RegisterType<DateRangePopupPageViewModel>();

            _containerBuilder.RegisterType<NexusRegistrationMembershipConfirmationViewModel>();
            _containerBuilder.RegisterType<NexusRegistrationNotificationViewModel>();

            _containerBuilder.RegisterType<NexusRedemptionViewModel>();
            _containerBuilder.RegisterType<NexusOTPViewModel>();
            _containerBuilder.RegisterType<PriceFilterPageViewModel>();
            _containerBuilder.RegisterType<AvailabilityCheckerRetryViewModel>();
            _containerBuilder.RegisterType<AddressPageViewModel>();
            _containerBuilder.RegisterType<MapPageViewModel>();

            // SingleInstance makes Autofac create one object per container and reuse it for every
            // request. Any state these services hold is therefore shared by all view models that
            // receive them. Because only the interface is registered, callers must ask for
            // INavigationService and the others, not the concrete classes.
            _containerBuilder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            _containerBuilder.RegisterType<LocalizationService>().As<ILocalizationService>().SingleInstance();
            _containerBuilder.RegisterType<ApiResponseDeserializer>().As<IApiResponseDeserializer>().SingleInstance();
            _containerBuilder.RegisterType<DialogService>().As<IDialogService>().SingleInstance();
            _containerBuilder.RegisterType<DatabaseService>().As<IDatabaseService>().SingleInstance();
            _containerBuilder.RegisterType<PromotionService>().As<IPromotionService>().SingleInstance();
            _containerBuilder.RegisterType<CountdownService>().As<ICountdownService>().SingleInstance();
            _containerBuilder.RegisterType<LocationService>().As<ILocationService>().SingleInstance();
            _containerBuilder.RegisterType<CommonMethodsService>().As<ICommonMethodsService>().SingleInstance();
            _containerBuilder.RegisterType<AvailabilityAPIService>().As<IAvailabilityAPIService>().SingleInstance();
            _containerBuilder.RegisterType<AuthService>().As<IAuthService>().SingleInstance();
            _containerBuilder.RegisterType<CartCalcService>().As<ICartCalcService>().SingleInstance();
            _containerBuilder.RegisterType<WeightCalcService>().As<IWeightCalcService>().SingleInstance();
            _containerBuilder.RegisterType<ProfileAndNexusService>().As<IProfileAndNexusService>().SingleInstance();
            _containerBuilder.RegisterType<GuestUserPopupService>().As<IGuestUserPopupService>().SingleInstance();
            _containerBuilder.RegisterType<UtilityCalcService>().As<IUtilityCalcService>().SingleInstance();
            _containerBuilder.RegisterType<TimeService>().As<ITimeService>().SingleInstance();
            _containerBuilder.RegisterType<PaymentDetailsService>().As<IPaymentDetailsService>().SingleInstance();

            // Each repository service is exposed under the generic interface closed over its own
            // concrete type. For example, a consumer asks for
            // IViewModelRepositoryService<AddressRepositoryService> and gets the one shared
            // AddressRepositoryService. Asking for the concrete class itself is not registered
            // here, so Autofac would reject that request.
            _containerBuilder.RegisterType<ProductCategoriesRepositoryService>().As<IViewModelRepositoryService<ProductCategoriesRepositoryService>>().SingleInstance();
            _containerBuilder.RegisterType<AddressRepositoryService>().As<IViewModelRepositoryService<AddressRepositoryService>>().SingleInstance();
            _containerBuilder.RegisterType<CartItemsRepositoryService>().As<IViewModelRepositoryService<CartItemsRepositoryService>>().SingleInstance();
            _containerBuilder.RegisterType<MyPaymentsRepositoryService>().As<IViewModelRepositoryService<MyPaymentsRepositoryService>>().SingleInstance();
            _containerBuilder.RegisterType<SearchRepositoryService>().As<IViewModelRepositoryService<SearchRepositoryService>>().SingleInstance();

            (_containerBuilder.RegisterGeneric(typeof(RepositoryService<>))).As(typeof(IRepositoryService<>)).InstancePerDependency();

            // The open generic registration just above hands out a new RepositoryService<T> for
            // every IRepositoryService<T> request. For example, IRepositoryService<X> resolves to
            // a new RepositoryService<X>. This line adds HttpRemoteRequest both as the default
            // RemoteRequest and under the key "HttpRemoteRequest". Both Resolve<RemoteRequest>()
            // and ResolveNamed<RemoteRequest>("HttpRemoteRequest") then return it. No lifetime is
            // set, so each request creates a new HttpRemoteRequest.
            _containerBuilder.RegisterType<HttpRemoteRequest>().As<RemoteRequest>().Named<RemoteRequest>("HttpRemoteRequest");

        }

        /// <summary>
        /// Passes straight to the built container. T must be a registered service type, such as an
        /// interface for the singletons or the class itself for the view models. Otherwise Autofac
        /// throws instead of returning null.
        /// </summary>
        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        /// <summary>
        /// Non-generic form for callers that only hold a Type at runtime. The same registration
        /// rules apply, and the result is typed as object, so callers must cast it.
        /// </summary>
        public object Resolve(Type type)
        {
            return _container.Resolve(type);
        }

        /// <summary>
        /// T is the service type the name was registered under, and the name must match exactly.
        /// With the registrations above, only RemoteRequest with "HttpRemoteRequest" succeeds. The
        /// result comes back as object even though the container returns T, so callers cast it
        /// back.
        /// </summary>
        public object ResolveNamed<T>(string name)
        {
            return _container.ResolveNamed<T>(name);
        }

        /// <summary>
        /// Adds a mapping with Autofac's default per-dependency lifetime, so each request creates a
        /// new TImplementation. The call only counts if it happens before Build. If TInterface was
        /// already registered in the constructor, Autofac's default is that the later registration
        /// wins when a single instance is resolved.
        /// </summary>
        public void Register<TInterface, TImplementation>()
            where TImplementation : TInterface
        {
            _containerBuilder.RegisterType<TImplementation>().As<TInterface>();
        }

        /// <summary>
        /// Registers T as itself with a new instance per request, matching the view model
        /// registrations. Like the other overload, it has to come before Build to take effect.
        /// </summary>
        public void Register<T>() where T : class
        {
            _containerBuilder.RegisterType<T>();
        }

        /// <summary>
        /// Turns every registration collected so far into the container that the Resolve methods
        /// use. Autofac allows a builder to be built only once, so this is called a single time
        /// after all Register calls have been made.
        /// </summary>
        public void Build()
        {
            _container = _containerBuilder.Build();
        }
    }
}
