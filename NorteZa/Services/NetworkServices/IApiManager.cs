/*
 * HTTP contract for the app's server calls. Each method takes one request model and returns the
 * raw HttpResponseMessage, so checking the status and parsing the body are left to the caller.
 * Request types are written relative to the NorteZa namespace and resolve outward from
 * NorteZa.Services.NetworkServices through NorteZa.Services to NorteZa. A namespace with the same
 * first segment under either inner namespace would be found first and break these references.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace NorteZa.Services.NetworkServices
{
    public interface IApiManager
    {
        /// <summary>
        /// The token refresh request type lives under
        /// PartialViews.Views.ProgressIndicatorPage.Model.
        /// </summary>
        Task<HttpResponseMessage> RefreshTocken(PartialViews.Views.ProgressIndicatorPage.Model.RefreshTockenRequestModel obj);
        Task<HttpResponseMessage> VerifyEmail(UserModule.SignUp.Model.VerifyEmailRequestModel obj);
        /// <summary>
        /// Availability calls take request models from AvailabilityChecker.Model; this first one
        /// comes from its Requests sub-namespace.
        /// </summary>
        Task<HttpResponseMessage> GetAvailabilityCheckAvailability(AvailabilityChecker.Model.Requests.AvailabilityCheckRequestModel obj);
        Task<HttpResponseMessage> GetAvailabilityHomePageCategories(AvailabilityChecker.Model.AvailabilityCategoryRequestModel obj);
        Task<HttpResponseMessage> GetAvailabilityCategoryProducts(AvailabilityChecker.Model.AvailabilityProductRequestModel obj);
        Task<HttpResponseMessage> GetNearbyOutlets(AvailabilityChecker.Model.GetNearbyOutletsRequestModel obj);
        /// <summary>
        /// Outlet search has its own SearchOutletsRequestModel, separate from the nearby lookup's
        /// model.
        /// </summary>
        Task<HttpResponseMessage> SearchNearbyOutlets(AvailabilityChecker.Model.SearchOutletsRequestModel obj);
        /// <summary>
        /// These three name their parameter user even though Review takes a feedback model; all
        /// other methods use obj.
        /// </summary>
        Task<HttpResponseMessage> Review(Feedback.Model.FeedbackRequestModel user);
        Task<HttpResponseMessage> SignInUser(UserModule.SignIn.Model.LoginRequestModel user);
        Task<HttpResponseMessage> CreateAccount(UserModule.SignUp.Model.SignUpRequestModel user);
        Task<HttpResponseMessage> GetCategoryReferenceData(CategoryModule.Model.CategoryRequestModel obj);
        /// <summary>
        /// GetReferenceData and GetReferenceDataOpen take the same ReferenceDataRequest, and the
        /// signatures do not show how the two calls differ.
        /// </summary>
        Task<HttpResponseMessage> GetReferenceData(UserModule.Delivery.Model.ReferenceDataRequest obj);
        Task<HttpResponseMessage> GetReferenceDataOpen(UserModule.Delivery.Model.ReferenceDataRequest obj);
        Task<HttpResponseMessage> DeliveryAddress(UserModule.Delivery.Model.CreateDeliveryRequestModel obj);
        Task<HttpResponseMessage> HomeDeliveryAddress(UserModule.Delivery.Model.HomeDeliveryRequestModel obj);
        Task<HttpResponseMessage> HomeCategories(HomeModule.HomePage.Model.HomaMaincategoryRequestModel obj);
        Task<HttpResponseMessage> SearchItems(HomeModule.HomePage.Model.SearchRequestModel obj);
        Task<HttpResponseMessage> MyOrders(Order.Model.OrderRequestModel obj);
        Task<HttpResponseMessage> MyOrderDetails(Order.Model.OrderDetailRequest obj);
        Task<HttpResponseMessage> Profile(UserModule.Profile.Model.ProfileRequestModel obj);
        /// <summary>
        /// Order placement and payment take separate request models, so a caller builds each one on
        /// its own.
        /// </summary>
        Task<HttpResponseMessage> PlaceMyOrder(CartModule.CheckOutPage.Model.CartCheckoutRequestModel obj);
        Task<HttpResponseMessage> MakePayment(CartModule.CheckOutPage.Model.PaymentRequestModel obj);
        Task<HttpResponseMessage> ValidateCart(UserModule.Delivery.Model.ValidateCartRequestModel obj);
        Task<HttpResponseMessage> DefaultInfo(UserModule.Delivery.Model.DefaultInfoRequestModel obj);
        /// <summary>
        /// Utility calls, each with its own request model from UtilityModule.Model.
        /// </summary>
        Task<HttpResponseMessage> UtilityTemplates(UtilityModule.Model.UtilityTemplatesRequestModel obj);
        Task<HttpResponseMessage> Transactions(UtilityModule.Model.UtilityTransactionsRequestModel obj);
        Task<HttpResponseMessage> GetInitialUtilityData(UtilityModule.Model.UtilityInitialDataRequestModel obj);
        Task<HttpResponseMessage> ValidateAccount(UtilityModule.Model.ValidateAccountRequestModel obj);
        Task<HttpResponseMessage> Commission(UtilityModule.Model.CommissionRequestModel obj);
        Task<HttpResponseMessage> UtilityPaymentCheckout(UtilityModule.Model.UtilityPaymentCheckoutRequest obj);
        Task<HttpResponseMessage> UtilityMakePayment(UtilityModule.Model.UtilityMakePaymentRequestModel obj);
        Task<HttpResponseMessage> ClientSettings(HomeModule.MenuWebPage.Model.ClientSettingRequest obj);
        /// <summary>
        /// Takes the same ClientSettingRequest as ClientSettings.
        /// </summary>
        Task<HttpResponseMessage> ClientSettingsVesrsionCheck(HomeModule.MenuWebPage.Model.ClientSettingRequest obj);
        /// <summary>
        /// Feedback here uses Menu.Model, while Review above takes a Feedback.Model request.
        /// </summary>
        Task<HttpResponseMessage> Feedback(Menu.Model.FeedbackSubmitRequest obj);
        Task<HttpResponseMessage> NexusRegistration(NexusModule.NexusRegistration.Model.NexusRegistrationRequestModel obj);
        Task<HttpResponseMessage> CheckQuota(HomeModule.HomePage.Model.QuotaRequestModel obj);
        Task<HttpResponseMessage> Device(UserModule.DeviceInfo.Model.DeviceDataRequest obj);
        Task<HttpResponseMessage> ValidateOrderDetails(CartModule.CheckOutPage.Model.ValidateOrderDetailsRequest obj);
        Task<HttpResponseMessage> CheckOrder(HomeModule.HomePage.Model.CheckOrderRequestModel obj);
        Task<HttpResponseMessage> SaveCart(ShopingCart.Model.SaveCartRequestModel obj);
        Task<HttpResponseMessage> GetNotification(HomeModule.HomePage.Model.NotificationRequestModel obj);
        Task<HttpResponseMessage> GetCustomPage(HomeModule.CampaignPage.Model.CustomPageRequestModel obj);
        Task<HttpResponseMessage> GetCustomPageDetails(HomeModule.BrandsPage.Model.GetCustomPageDetailsRequestModel obj);
        /// <summary>
        /// The Nexus data lookup and the redeem request, confirm and reverse calls each take a
        /// distinct model from NexusRedemption.Model.
        /// </summary>
        Task<HttpResponseMessage> GetNexusData(NexusModule.NexusRedemption.Model.GetNexusDataRequestModel obj);
        Task<HttpResponseMessage> NexusRedeemRequest(NexusModule.NexusRedemption.Model.NexusRedeemRequest obj);
        Task<HttpResponseMessage> NexusRedeemConfirm(NexusModule.NexusRedemption.Model.NexusRedeemConfirmRequest obj);
        Task<HttpResponseMessage> NexusRedeemReverse(NexusModule.NexusRedemption.Model.NexusReverseRequest obj);
        /// <summary>
        /// UserDelete takes its request model from HomeModule.HomePage.Model, as CheckQuota and
        /// CheckOrder do.
        /// </summary>
        Task<HttpResponseMessage> UserDelete(HomeModule.HomePage.Model.UserDeleteRequestModel obj);
    }
}
