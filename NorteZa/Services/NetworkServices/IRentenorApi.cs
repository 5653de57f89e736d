/*
 * Declares the backend REST contract that Refit turns into an HTTP client at runtime. Every method
 * is a POST whose route starts with /api/v1/{env}/, then a service segment and an action. The env
 * value comes from the first argument, and the request model is sent as the JSON body. Most
 * methods also take a string that is sent as the Authorization header; the few without one can be
 * called without a token. Each method returns the raw HttpResponseMessage, so the caller checks
 * the status and turns the body into a model, for example through GetResponseDeserialized.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.AvailabilityChecker.Model.Requests;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CategoryModule.Model;
using NorteZa.Feedback.Model;
using NorteZa.HomeModule.BrandsPage.Model;
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.Menu.Model;
using NorteZa.NexusModule.NexusRedemption.Model;
using NorteZa.NexusModule.NexusRegistration.Model;
using NorteZa.Order.Model;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.Model;
using NorteZa.ShopingCart.Model;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.DeviceInfo.Model;
using NorteZa.UserModule.Profile.Model;
using NorteZa.UserModule.SignIn.Model;
using NorteZa.UserModule.SignUp.Model;
using NorteZa.UtilityModule.Model;
using Refit;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorteZa.Services.NetworkServices
{
    /// <summary>
    /// Headers declared on the interface apply to every request below, so each call carries the
    /// JSON content type and the subscription-key header on top of any per-method Authorization
    /// value.
    /// </summary>
    [Headers("Content-Type: application/json", "Ocp-Apim-Subscription-Key: YOUR_SUBSCRIPTION_KEY")]
    public interface IRentenorApi
    {
        #region - Availability Module -

        /// <summary>
        /// A buffered body is fully serialized before sending rather than streamed, so the request
        /// carries a Content-Length. The Authorization argument is sent exactly as passed, so the
        /// caller supplies the complete value, scheme included.
        /// </summary>
        [Post("/api/v1/{env}/availability-checker-service/availability")]
        Task<HttpResponseMessage> Availability_CheckAvailability(string env, [Body(buffered: true)] AvailabilityCheckRequestModel obj, [Header("Authorization")]string bearerToken);

        /// <summary>
        /// These homepage categories come from the availability checker; HomeCategories further
        /// down posts to a different homepage action on the shared service, with another request
        /// model.
        /// </summary>
        [Post("/api/v1/{env}/availability-checker-service/homepage")]
        Task<HttpResponseMessage> Availability_GetHomePageCategories(string env, [Body(buffered: true)] AvailabilityCategoryRequestModel obj, [Header("Authorization")]string bearerToken);

        /// <summary>
        /// This outlet lookup goes to the availability checker, whereas SearchNearbyOutlets posts
        /// to the shared service's autocomplete action.
        /// </summary>
        [Post("/api/v1/{env}/availability-checker-service/outlet")]
        Task<HttpResponseMessage> GetNearbyOutlets(string env, [Body(buffered: true)] GetNearbyOutletsRequestModel obj, [Header("Authorization")]string bearerToken);

        /// <summary>
        /// Category products come from the availability checker's search action, which is separate
        /// from Search on the shared service and its SearchRequestModel.
        /// </summary>
        [Post("/api/v1/{env}/availability-checker-service/search")]
        Task<HttpResponseMessage> Availability_GetProductsForCategory(string env, [Body(buffered: true)] AvailabilityProductRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion

        #region - Home and Category Modules -

        #endregion - Home and Category Modules -

        #region - User Module -

        /// <summary>
        /// There is no Authorization parameter, so a refresh can be requested while the caller
        /// holds no usable bearer token; the body model carries the token data.
        /// </summary>
        [Post("/api/v1/{env}/user-service/accesstoken")]
        Task<HttpResponseMessage> RefreshToken(string env, [Body(buffered: true)] RefreshTockenRequestModel tokens);

        /// <summary>
        /// Sign-in is likewise sent without a bearer token, so it can run before any token exists.
        /// </summary>
        [Post("/api/v1/{env}/user-service/authenticate")]
        Task<HttpResponseMessage> SignInUser(string env, [Body(buffered: true)] LoginRequestModel user);

        /// <summary>
        /// The user-service calls from here on require a bearer token, account creation included.
        /// </summary>
        [Post("/api/v1/{env}/user-service/nexus")]
        Task<HttpResponseMessage> NexusRegistration(string env, [Body(buffered: true)] NexusRegistrationRequestModel user, [Header("Authorization")]string bearerToken);

        [Post("/api/v1/{env}/user-service/account")]
        Task<HttpResponseMessage> CreateAccount(string env, [Body(buffered: true)] SignUpRequestModel user, [Header("Authorization")] string bearerToken);

        /// <summary>
        /// DeliveryAddress and HomeDeliveryAddress post to the same path; on the wire they differ
        /// only in the JSON that each body model produces.
        /// </summary>
        [Post("/api/v1/{env}/user-service/deliveryaddress")]
        Task<HttpResponseMessage> DeliveryAddress(string env, [Body(buffered: true)] CreateDeliveryRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/user-service/deliveryaddress")]
        Task<HttpResponseMessage> HomeDeliveryAddress(string env, [Body(buffered: true)] HomeDeliveryRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/user-service/profile")]
        Task<HttpResponseMessage> Profile(string env, [Body(buffered: true)] ProfileRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/user-service/defaultinfo")]
        Task<HttpResponseMessage> DefaultInfo(string env, [Body(buffered: true)] DefaultInfoRequestModel obj, [Header("Authorization")] string bearerToken);

        /// <summary>
        /// Feedback sends a FeedbackSubmitRequest, while the model named FeedbackRequestModel is
        /// the body of Review and goes to the review action.
        /// </summary>
        [Post("/api/v1/{env}/user-service/feedback")]
        Task<HttpResponseMessage> Feedback(string env, [Body(buffered: true)] FeedbackSubmitRequest obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/user-service/review")]
        Task<HttpResponseMessage> Review(string env, [Body(buffered: true)] FeedbackRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/user-service/verifyemail")]
        Task<HttpResponseMessage> VerifyEmail(string env, [Body(buffered: true)] VerifyEmailRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/user-service/device")]
        Task<HttpResponseMessage> Device(string env, [Body(buffered: true)] DeviceDataRequest obj, [Header("Authorization")] string bearerToken);
        #endregion - User Module -

        #region - User Profile Module -
        /// <summary>
        /// The body type is written in full, which fixes which UserDeleteRequestModel binds,
        /// whatever the imported namespaces contain.
        /// </summary>
        [Post("/api/v1/{env}/user-service/UserDelete")]
        Task<HttpResponseMessage> UserDelete(string env, [Body(buffered: true)] NorteZa.HomeModule.HomePage.Model.UserDeleteRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion //User Profile Module

        #region - Shared Data -

        /// <summary>
        /// GetCategoryReferenceData and GetReferenceData reach the same getreferencedata action
        /// with different body models, so the only difference the server sees is the shape of the
        /// JSON.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/getreferencedata")]
        Task<HttpResponseMessage> GetCategoryReferenceData(string env, [Body(buffered: true)] CategoryRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/shared-service/getreferencedata")]
        Task<HttpResponseMessage> GetReferenceData(string env, [Body(buffered: true)] ReferenceDataRequest obj, [Header("Authorization")] string bearerToken);

        /// <summary>
        /// These are shared-service homepage categories, distinct from
        /// Availability_GetHomePageCategories on the availability checker.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/homepage")]
        Task<HttpResponseMessage> HomeCategories(string env, [Body(buffered: true)] HomaMaincategoryRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/shared-service/search")]
        Task<HttpResponseMessage> Search(string env, [Body(buffered: true)] SearchRequestModel obj, [Header("Authorization")]string bearerToken);

        /// <summary>
        /// Token-free counterpart of GetReferenceData: it takes the same ReferenceDataRequest body
        /// but posts to a separate getreferencedataopen action and sends no Authorization header.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/getreferencedataopen")]
        Task<HttpResponseMessage> GetReferenceDataOpen(string env, [Body(buffered: true)] ReferenceDataRequest obj);

        #endregion - Shared Data -

        /// <summary>
        /// ClientSettings and ClientSettingsVesrsionCheck send the same ClientSettingRequest to the
        /// same clientsettings action; the version-check variant omits the Authorization header, so
        /// it can be called without a token.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/clientsettings")]
        Task<HttpResponseMessage> ClientSettings(string env, [Body(buffered: true)] ClientSettingRequest obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/shared-service/clientsettings")]
        Task<HttpResponseMessage> ClientSettingsVesrsionCheck(string env, [Body(buffered: true)] ClientSettingRequest obj);

        #region - Save Delivery Details Module -

        #endregion - Save Delivery Details Module - 

        #region - Store Locator Module -
        /// <summary>
        /// Store-locator search uses the shared service's autocomplete action rather than the
        /// availability checker's outlet action that GetNearbyOutlets uses.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/autocomplete")]
        Task<HttpResponseMessage> SearchNearbyOutlets(string env, [Body(buffered: true)] SearchOutletsRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion - Store Locator Module -

        #region - Utilities Module -
        #endregion - Utilities Module -

        #region - Account features & transactions - 

        #endregion - Account features & transactions - 

        #region - New Feature -
        #region - Notification -
        /// <summary>
        /// Posts a NotificationRequestModel to the shared service with a bearer token.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/GetNotification")]
        Task<HttpResponseMessage> GetNotification(string env, [Body(buffered: true)] NotificationRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion - Notification -

        #region - Campaign -
        /// <summary>
        /// GetCustomPage and GetCustomPageDetails are separate shared-service actions, grouped here
        /// under Campaign and Brand respectively.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/GetCustomPage")]
        Task<HttpResponseMessage> GetCustomPage(string env, [Body(buffered: true)] CustomPageRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion - Campaign -

        #region - Brand -
        [Post("/api/v1/{env}/shared-service/GetCustomPageDetails")]
        Task<HttpResponseMessage> GetCustomPageDetails(string env, [Body(buffered: true)] GetCustomPageDetailsRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion - Brand -

        #region - Nexus -
        /// <summary>
        /// Nexus data comes from the shared service, whereas Nexus registration goes to the user
        /// service and redemption goes to the order service.
        /// </summary>
        [Post("/api/v1/{env}/shared-service/GetNexusData")]
        Task<HttpResponseMessage> GetNexusData(string env, [Body(buffered: true)] GetNexusDataRequestModel obj, [Header("Authorization")] string bearerToken);

        #endregion - Nexus -
        #endregion - New Feature -

        #region - Checkout
        #region - Payment -
        /// <summary>
        /// This MakePayment overload takes a LoginRequestModel and no bearer token. The overload in
        /// the Nexus Redemption group posts to the same makepayment path with a PaymentRequestModel
        /// and a token, and the compiler picks between them by argument types.
        /// </summary>
        [Post("/api/v1/{env}/payment-service/makepayment")]
        Task<HttpResponseMessage> MakePayment(string env, [Body(buffered: true)] LoginRequestModel user);
        #endregion - Payment -

        #region - Utility Payments -

        /// <summary>
        /// All seven utility payment calls share the utilitiy-payments-service segment exactly as
        /// spelled here, and each one requires a bearer token.
        /// </summary>
        [Post("/api/v1/{env}/utilitiy-payments-service/getinitialutilitydata")]
        Task<HttpResponseMessage> GetInitialUtilityData(string env, [Body(buffered: true)] UtilityInitialDataRequestModel obj, [Header("Authorization")]string bearerToken);

        [Post("/api/v1/{env}/utilitiy-payments-service/utilitytemplates")]
        Task<HttpResponseMessage> UtilityTemplates(string env, [Body(buffered: true)] UtilityTemplatesRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/utilitiy-payments-service/transactions")]
        Task<HttpResponseMessage> Transactions(string env, [Body(buffered: true)] UtilityTransactionsRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/utilitiy-payments-service/validateaccount")]
        Task<HttpResponseMessage> ValidateAccount(string env, [Body(buffered: true)] ValidateAccountRequestModel obj, [Header("Authorization")]string bearerToken);

        [Post("/api/v1/{env}/utilitiy-payments-service/commission")]
        Task<HttpResponseMessage> Commission(string env, [Body(buffered: true)] CommissionRequestModel obj, [Header("Authorization")] string bearerToken);

        /// <summary>
        /// UtilitiesCheckout and UtilityMakePayment reuse the action names checkout and
        /// makepayment, but under the utility payments service rather than the order or payment
        /// service.
        /// </summary>
        [Post("/api/v1/{env}/utilitiy-payments-service/checkout")]
        Task<HttpResponseMessage> UtilitiesCheckout(string env, [Body(buffered: true)] UtilityPaymentCheckoutRequest obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/utilitiy-payments-service/makepayment")]
        Task<HttpResponseMessage> UtilityMakePayment(string env, [Body(buffered: true)] UtilityMakePaymentRequestModel obj, [Header("Authorization")] string bearerToken);

        #endregion - Utility Payments - 
        #endregion - Checkout

        #region - Shopping Cart -
        /// <summary>
        /// Cart checkout belongs to the order service and is separate from the utility payments
        /// checkout.
        /// </summary>
        [Post("/api/v1/{env}/order-service/checkout")]
        Task<HttpResponseMessage> Checkout(string env, [Body(buffered: true)] CartCheckoutRequestModel user, [Header("Authorization")] string bearerToken);

        /// <summary>
        /// Order history is split into a list call and a per-order details call that takes an
        /// OrderDetailRequest.
        /// </summary>
        [Post("/api/v1/{env}/order-service/myorders")]
        Task<HttpResponseMessage> MyOreders(string env, [Body(buffered: true)] OrderRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/order-service/myorderdetails")]
        Task<HttpResponseMessage> MyOrederDetails(string env, [Body(buffered: true)] OrderDetailRequest obj, [Header("Authorization")] string bearerToken);

        /// <summary>
        /// ValidateCart, CheckQuota, ValidateOrderDetails and CheckOrder are independent
        /// order-service calls. The interface sets no order among them or relative to Checkout, so
        /// keeping any sequence is up to the caller.
        /// </summary>
        [Post("/api/v1/{env}/order-service/validatecart")]
        Task<HttpResponseMessage> ValidateCart(string env, [Body(buffered: true)] ValidateCartRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/order-service/quota")]
        Task<HttpResponseMessage> CheckQuota(string env, [Body(buffered: true)] QuotaRequestModel obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/order-service/validateorderdetails")]
        Task<HttpResponseMessage> ValidateOrderDetails(string env, [Body(buffered: true)] ValidateOrderDetailsRequest obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/order-service/checkorder")]
        Task<HttpResponseMessage> CheckOrder(string env, [Body(buffered: true)] CheckOrderRequestModel obj, [Header("Authorization")] string bearerToken);


        /// <summary>
        /// Saving the cart is another order-service call made under the caller's token.
        /// </summary>
        [Post("/api/v1/{env}/order-service/savecart")]
        Task<HttpResponseMessage> SaveCart(string env, [Body(buffered: true)] SaveCartRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion - Shopping Cart -

        #region - Nexus Redemption -
        /// <summary>
        /// Nexus redemption is split into request, confirm and reverse actions on the order
        /// service; nothing in the interface enforces that a confirm or reverse follows a request.
        /// </summary>
        [Post("/api/v1/{env}/order-service/NexusRedeemRequest")]
        Task<HttpResponseMessage> NexusRedeemRequest(string env, [Body(buffered: true)] NexusRedeemRequest obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/order-service/nexusRedeemConfirm")]
        Task<HttpResponseMessage> NexusRedeemConfirm(string env, [Body(buffered: true)] NexusRedeemConfirmRequest obj, [Header("Authorization")] string bearerToken);

        [Post("/api/v1/{env}/order-service/nexusRedeemReverse")]
        Task<HttpResponseMessage> NexusRedeemReverse(string env, [Body(buffered: true)] NexusReverseRequest obj, [Header("Authorization")] string bearerToken);


        /// <summary>
        /// Second MakePayment overload: it uses the same payment-service path as the token-free one
        /// in the Payment group, but with a PaymentRequestModel body and a bearer token.
        /// </summary>
        [Post("/api/v1/{env}/payment-service/makepayment")]
        Task<HttpResponseMessage> MakePayment(string env, [Body(buffered: true)] PaymentRequestModel obj, [Header("Authorization")] string bearerToken);
        #endregion - Nexus Redemption -
    }
}
