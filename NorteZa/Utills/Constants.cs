using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Plugin.Settings;
using Xamarin.Forms;

namespace NorteZa.Utills
{
    /// <summary>
    /// Fixed values shared by the screens: what identifies the app to the server, the action and
    /// type names the server's calls take, page sizes, and the texts of the common alerts and
    /// loading dialogs.
    /// </summary>
    public static class Constants
    {
        #region Client

        /// <summary>
        /// Identifies this app to the server in every request.
        /// </summary>
        public const string CLIENT_ID = "norteza-mobile";

        const string DeviceIdKey = "device_id";

        /// <summary>
        /// Identifies this installation: made once, on first use, and kept in the settings.
        /// </summary>
        public static string DEVICE_ID
        {
            get
            {
                var deviceId = CrossSettings.Current.GetValueOrDefault(DeviceIdKey, string.Empty);
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = Guid.NewGuid().ToString("N");
                    CrossSettings.Current.AddOrUpdateValue(DeviceIdKey, deviceId);
                }
                return deviceId;
            }
        }

        /// <summary>
        /// The platform the app runs on, e.g. "Android".
        /// </summary>
        public static string DEVICE_TYPE => Device.RuntimePlatform;

        public const string PLATFORM_IOS = "iOS";

        /// <summary>
        /// The iOS version of the app; the server's CurrentiOSVersion is compared with it to offer
        /// an update.
        /// </summary>
        public const string PLATFORM_IOS_VERSION = "1.0.0";

        /// <summary>
        /// The currency that prices are shown with, e.g. "Rs. 250.00".
        /// </summary>
        public const string DEFAULT_CURRENCY = "Rs.";

        #endregion

        #region Actions of the server's calls

        public const string LOGIN_SERVICE = "login";
        public const string OTP_SERVICE = "verifyOtp";
        public const string TOCKEN_SERVICE = "refreshToken";
        public const string PROFILE_VIEW = "viewProfile";
        public const string DEVICE_UPDATE = "updateDevice";
        public const string ACTION_SETTING = "getSettings";
        public const string ACTION_VERIFY_EMAIL_SEND_OTP = "sendEmailOtp";
        public const string ACTION_VERIFY_EMAIL_VALIDATE_OTP = "validateEmailOtp";
        public const string DELIVARY_ADDRESS_ADD = "addAddress";
        public const string DELIVARY_ADDRESS_SAVE = "saveAddress";
        public const string DELIVARY_ADDRESS_LIST = "listAddresses";
        public const string FEEDBACK_SUBMIT = "submitFeedback";
        public const string AVAILABILITY_CHECK = "checkAvailability";
        public const string GET_NEARBY_OUTLETS_ACTION = "nearbyOutlets";
        public const string SEARCH_OUTLETS_ACTION = "searchOutlets";
        public const string TEMPLATES_LIST = "listTemplates";
        public const string TEMPLATES_SAVE = "saveTemplate";
        public const string TRANSACTIONS_LIST = "listTransactions";
        public const string TRANSACTIONS_VIEW = "viewTransaction";

        /// <summary>
        /// ActionType values of the save cart call.
        /// </summary>
        public const string SAVECART_VIEW = "view";
        public const string SAVECART_DELETE = "delete";

        #endregion

        #region Types of the server's calls

        /// <summary>
        /// Reference data types.
        /// </summary>
        public const string REF_CITY = "City";
        public const string REF_SUBURB = "Suburb";
        public const string REF_COUNTRY = "Country";
        public const string REF_PHONE_CODES = "PhoneCode";
        public const string REF_ORDERTYPE = "OrderType";
        public const string REF_DELIVERYOPTIONS = "DeliveryOption";
        public const string REF_REFUNDOPTIONS = "RefundOption";
        public const string REF_REFUNDOPTIONSNEW = "RefundOptionNew";
        public const string REF_FEEDBACKTYPE = "FeedbackType";
        public const string REF_FEEDBACKCATEGORY = "FeedbackCategory";
        public const string REF_PRODUCT_CATEGORY = "ProductCategory";

        /// <summary>
        /// The product names for the search box's suggestions.
        /// </summary>
        public const string SEARCH_STRING = "SearchString";

        /// <summary>
        /// Search type of the product search.
        /// </summary>
        public const string SEARCH_PRODUCTS = "Products";

        public const string UTILITY_INITIAL_DATA_TYPE = "UtilityInitialData";

        /// <summary>
        /// The client setting that turns Nexus points redemption on ("true") or off.
        /// </summary>
        public const string NexusRedemption_ID = "NexusRedemption";

        #endregion

        #region Guest sign-in

        /// <summary>
        /// A guest signs in with an empty phone number and these fixed values.
        /// </summary>
        public const string GUEST_CORRELATIONID = "guest";
        public const string GUEST_OTP = "000000";

        #endregion

        #region Paging and counts

        /// <summary>
        /// Products per page of the item search.
        /// </summary>
        public const int DEFAULT_PAGE_COUNT = 20;

        /// <summary>
        /// Products per page of the brand page.
        /// </summary>
        public const int PAGE_COUNT_BRANDPAGE = 20;

        /// <summary>
        /// How many outlets the outlet search asks for.
        /// </summary>
        public const int SEARCH_OUTLETS_REQUIRED_COUNT = 10;

        #endregion

        #region Dialogs

        public const MaskType DEFAULT_MASK_TYPE = MaskType.Black;
        public const string DIALOG_SERVICE_LOADING = "Loading...";
        public const string DIALOG_SERVICE_OTP_RESEND = "Sending the code again...";
        public const string NEW_OTP_RESEND = "Sending a new code...";
        public const string RESENT_SUCCESS = "A new code has been sent.";
        public const string DEFAULT_ALERT_TITLE = "Alert";
        public const string DEFAULT_ALERT_OKBUTTON = "OK";

        #endregion

        #region Messages

        public const string EMPTY_OTP_MESSAGE = "Please enter the verification code.";
        public const string AVAILABLE_STOCK_MSG = "Sorry, there is not enough stock for this quantity.";

        /// <summary>
        /// Followed by the limit and its unit, e.g. "... 5 Items.".
        /// </summary>
        public const string DEFAULT_UNIT_VALIDATION_MESSAGE = "You can add at most ";
        public const string DEFAULT_LIQUOR_VALIDATION_MESSAGE = "You have reached the liquor limit for one order.";
        public const string DEFAULT_STOCK_AVAILABLE = "In stock";
        public const string DEFAULT_STOCK_UNAVAILABLE = "Out of stock";

        /// <summary>
        /// The pack size shown for items sold by count.
        /// </summary>
        public const string DEFAULT_UNIT_LABEL = "Each";

        /// <summary>
        /// Put before the pack size on the item detail page.
        /// </summary>
        public const string DEFAULT_WEIGHT_LABEL = "Pack size: ";
        public const string CLOSEST_STORES = "Stores closest to you";
        public const string NO_STORES_FOUND = "No stores found.";
        public const string PAYMENT_DECLINE_MESSAGE = "The payment was declined. Please try again.";
        public const string DONETECARD_VALIDATION = "Please choose how many donation cards to buy.";
        public const string ADDPAYMENT_VALIDATION_MESSAGE = "Something went wrong. Please check the details and try again.";
        public const string DEFAULT_SAVE_TEMPLATE_ERROR = "The payment could not be saved. Please try again.";
        public const string DEFAULT_UTILITY_ERROR = "The payment could not be added to My Payments.";
        public const string DEFAULT_VALIDATE_UTILITY_ADD_ERROR = "The account could not be validated. Please try again.";

        /// <summary>
        /// Shown while there are no Nexus points to show.
        /// </summary>
        public const string NexusRedemption_DefultValue = "0.00";
        public const string NexusRedemption_NOPOINTS = "You have no Nexus points to redeem.";
        public const string NexusRedemption_REDEMPTAMOUNT = "Please enter the amount to redeem.";
        public const string NexusRedemption_VALIDAMOUNT = "Please enter a valid amount.";

        /// <summary>
        /// Followed by the points balance, e.g. "... 12.50".
        /// </summary>
        public const string NexusRedemption_OVERREDEEM = "The amount is more than your points balance of";
        public const string NexusRedemption_OVER = "The amount is more than the order total.";
        public const string NexusRedemption_VALIDMOBIL = "Please enter a valid mobile number.";

        #endregion

        /// <summary>
        /// MessagingCenter message sent when the email code has been checked.
        /// </summary>
        public const string EMAIL_OTP_VERIFICATION = "EmailOtpVerification";

        /// <summary>
        /// Translated texts that are shown all in capitals instead of title case.
        /// </summary>
        public static readonly List<string> TitleCaseWordsToConclude = new List<string> { "OTP", "OK", "PIN", "SMS" };

        /// <summary>
        /// Messages passed through ListenToSms.
        /// </summary>
        public enum Events
        {
            SmsRecieved
        }
    }
}
