/*
 * Gives the app one static place to read and write values that persist across launches, backed by
 * the Plugin.Settings store returned by CrossSettings.Current. Each persisted property pairs a key
 * constant with a default constant. On read it calls GetValueOrDefault, so an unset key yields its
 * default without writing anything, and on write it calls AddOrUpdateValue. pickupFlag is derived
 * from deliveryOptionFlag and shares its stored value. A few auto-properties hold session-only
 * state in static memory instead. No call order is required, and a value written here is seen by
 * any code that reads the same key from the store.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using NorteZa.UserModule.Profile.Model;
using NorteZa.HomeModule.HomePage.Model;

namespace NorteZa.Helpers.Settings
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The launch setting is stored as a string, so this default is the text "true" and not a
        /// bool; callers must compare strings.
        /// </summary>
        private static readonly string SettingsDefault = "true";
        /// <summary>
        /// Default used until a distance is stored; the unit is whatever callers pass in, since
        /// nothing here converts it.
        /// </summary>
        private static readonly double LocationDistanceDefault = 5;

        #region Setting Constants


        /// <summary>
        /// Keys are the names under which values persist between launches; renaming one orphans the
        /// stored value and the getter falls back to its default.
        /// </summary>
        private const string SettingsKey = "launchKey";
        /// <summary>
        /// Read by LocationServiceDistance through the double overload, which yields 5 until a
        /// distance is written.
        /// </summary>
        private const string LocationDistanceKey = "locationDistanceKey";

        /// <summary>
        /// The key keeps this spelling on purpose of compatibility with stored data: changing it
        /// loses any saved token.
        /// </summary>
        private const string accessTocken = "accessTocken";
        /// <summary>
        /// Returned when no token exists, so a token explicitly stored as an empty string reads the
        /// same as no token.
        /// </summary>
        private const string accessTockenDefault = "";

        /// <summary>
        /// Key for the value held by CurrentOTPCorrelation, which is empty until a caller writes
        /// one.
        /// </summary>
        private const string otpCorrelation = "otpCorrelation";
        private const string otpCorrelationDefault = "";

        /// <summary>
        /// Stored under its own key, so updating the access token leaves this value as it was;
        /// callers renewing both must set each one.
        /// </summary>
        private const string refreshToken = "refreshToken";
        private const string refreshTokenDefault = "";

        /// <summary>
        /// Defaults to true so a fresh install, with nothing stored, reads as signed out until a
        /// sign-in sets it false.
        /// </summary>
        private const string isSignOutToken = "signOut";
        private const bool isSignOutTokenDefault = true;

        private const string firstTime = "firstTime";
        /// <summary>
        /// Reads true on a fresh install and stays true until a caller writes false; reading it
        /// never changes it.
        /// </summary>
        private const bool firstTimeDefault = true;

        private const string firstTimePopup = "firstTimePopup";
        /// <summary>
        /// Kept under its own key, so this flag and firstTimeFlag can be cleared independently.
        /// </summary>
        private const bool firstTimePopupDefault = true;

        private const string usersFullNameId = "usersFullNameId";
        /// <summary>
        /// Empty until UsersFullName is assigned.
        /// </summary>
        private const string usersFullNameIdDefault = "";

        private const string deliveryOptionIsMe = "deliveryOptionIsMe";
        /// <summary>
        /// Separate from the deliveryOption key, so changing pickupFlag leaves deliveryAddressIsMe
        /// untouched.
        /// </summary>
        private const bool deliveryOptionIsMeDefault = true;

        /// <summary>
        /// Read and written by deliveryOptionFlag and, through that property, by pickupFlag.
        /// </summary>
        private const string deliveryOption = "deliveryOption";
        /// <summary>
        /// Plain text compared by callers; a stored value with different spelling or case will not
        /// match "Delivery".
        /// </summary>
        private const string deliveryOptionDefault = "Delivery";

        private const string outletId = "outletId";
        /// <summary>
        /// The identifiers below are held as strings; an empty string means none has been stored
        /// yet.
        /// </summary>
        private const string outletIdDefault = "";

        private const string cityId = "cityId";
        private const string cityIdDefault = "";

        private const string deliveryAddressId = "deliveryAddressId";
        private const string deliveryAddressIdDefault = "";

        private const string availibiltyCheckerId = "availibiltyCheckerId";
        /// <summary>
        /// The availability checker reads as off until a true value is stored.
        /// </summary>
        private const bool availibiltyCheckerIdDefault = false;

        private const string pickup = "pickup";
        private const bool pickupDefault = false;

        private const string currency = "currency";
        /// <summary>
        /// Display prefix for prices until a stored currency replaces it.
        /// </summary>
        private const string currencyDefault = "Rs.";

        private const string maxAvailabilityStores = "maxAvailabilityStores";
        /// <summary>
        /// MaxAvailabilityStores reads 2 until a caller writes another value through the int
        /// overload.
        /// </summary>
        private const int maxAvailabilityStoresDefault = 2;

        private const string maxSimilarProductsCount = "maxSimilarProductsCount";
        /// <summary>
        /// MaxSimilarProductsCount reads 3 when nothing is stored.
        /// </summary>
        private const int maxSimilarProductsCountDefault = 3;

        private const string maxShoppigListItemsCount = "maxShoppigListItemsCount";
        /// <summary>
        /// MaxShoppigListItemsCount reads 20 when nothing is stored; no bound is applied to what a
        /// caller writes.
        /// </summary>
        private const int maxShoppigListItemsCountDefault = 20;

        private const string nexusProductCode = "nexusProductCode";
        /// <summary>
        /// Empty until a product code is stored through NexusProductCode.
        /// </summary>
        private const string nexusProductCodeDefault = "";

        private const string nexusItemAddedToCart = "nexusItemAddedToCart";
        /// <summary>
        /// The Nexus booleans below all start false on a fresh install.
        /// </summary>
        private const bool nexusItemAddedToCartDefault = false;

        private const string registeredWithNexus = "registeredWithNexus";
        private const bool registeredWithNexusDefault = false;

        private const string nexusItemId = "nexusItemId";
        private const string nexusItemIdDefault = "";

        private const string nexusMessageDoNotShow = "nexusMessageDoNotShow";
        private const bool nexusMessageDoNotShowDefault = false;

        /// <summary>
        /// The key text differs from the constant name; only the string "deliveryCharge" matters
        /// for what is read back.
        /// </summary>
        private const string deliveryChageId = "deliveryCharge";
        /// <summary>
        /// A double, so deliveryCharge reads 0.0 until a charge is written.
        /// </summary>
        private const double deliveryChageDefault = 0;
        
        /// <summary>
        /// The key text is "deliveryTimeslot"; DeliveryTimeSlotDynamicMessage reads and writes
        /// under exactly that string.
        /// </summary>
        private const string deliveryTimeSlotId = "deliveryTimeslot";
        private const string deliveryTimeSlotDefalut = "";

        private const string defaultCategoryImageId = "defaultCategoryImage";
        /// <summary>
        /// The image defaults below are empty strings, so callers see "" rather than null when no
        /// image reference has been stored.
        /// </summary>
        private const string _defaultCategoryImage = "";

        private const string defaultItemImageId = "defaultItemImage";
        private const string _defaultItemImage = "";

        private const string defaultItemThumbnailId = "defaultItemThumbnail";
        private const string _defaultItemThumbnail = "";

        private const string defaultUtilityImageId = "defaultUtilityImage";
        private const string _defaultUtilityImage = "";

        private const string defaultUtilityThumbnailId = "defaultUtilityThumbnail";
        private const string _defaultUtilityThumbnail = "";

        private const string pickupAvailableDaysID = "pickupAvailableDays";
        private const double _pickupAvailableDays = 1;

        private const string dealsCatalogueDownloadUrlId = "dealsCatalogueDownloadUrl";
        private const string _dealsCatalogueDownloadUrl = "";
        
        private const string cataloguesAndDealsUrl = "defaultCataloguesAndDealsURL";
        /// <summary>
        /// The key text "defaultCataloguesAndDealsURL" differs from the constant name;
        /// CataloguesAndDealsURL reads and writes under that text.
        /// </summary>
        private const string _cataloguesAndDealsUrl = "";

        private const string userGuideUrl = "userGuideUrl";
        /// <summary>
        /// Empty until UserGuideURL is assigned.
        /// </summary>
        private const string _userGuideUrl = "";
        
        private const string enableContactlessDelivery = "enableContactlessDelivery";
        /// <summary>
        /// Contactless delivery reads as disabled until true is stored.
        /// </summary>
        private const bool _enableContactlessDelivery = false;

        private const string ageVarification = "ageVarification";
        /// <summary>
        /// Age verification reads false on a fresh install.
        /// </summary>
        private const bool ageVarificationDefault = false;

        private const string birthday = "birthday";
        /// <summary>
        /// Stored as plain text with no date parsing or format check here, so callers decide the
        /// format.
        /// </summary>
        private const string _birthday = "";

        private const string createDay = "createDay";
        /// <summary>
        /// Handled like birthday: text with an empty default, read by createDayDetail.
        /// </summary>
        private const string _createDay = "";

        private const string liquorStartTime = "liquorStartTime";
        /// <summary>
        /// Liquor window defaults are 24-hour "HH:mm" strings, 09:00 to 21:00, kept as text and
        /// parsed by callers.
        /// </summary>
        private const string _liquorStartTime = "09:00";

        private const string liquorEndTime = "liquorEndTime";
        /// <summary>
        /// With both defaults the window spans 12 hours, from 09:00 up to 21:00.
        /// </summary>
        private const string _liquorEndTime = "21:00";

        private const string hardMaxQuantity = "hardMaxQuantity";
        /// <summary>
        /// Both quantity limits default to 1, so with nothing stored the soft and hard limits are
        /// equal.
        /// </summary>
        private const double _hardMaxQuantity = 1;

        private const string softMaxQuantity = "softMaxQuantity";
        private const double _softMaxQuantity = 1;

        private const string phoneNumber = "phoneNumber";
        /// <summary>
        /// Empty until PhoneNumber is assigned.
        /// </summary>
        private const string _phoneNumber = "";

        private const string sessionID = "session";
        private const string _sessionID = "";

        private const string apiUsername = "apiUsername";
        /// <summary>
        /// The credential defaults are empty strings; no value is supplied here.
        /// </summary>
        private const string _apiUsername = "";

        private const string apiPassword = "apiPassword";
        private const string _apiPassword = "";

        private const string isPremiumCustomer = "isPremiumCustomer";
        /// <summary>
        /// Premium status reads false until it is stored.
        /// </summary>
        private const bool _isPremiumCustomer = false;

        private const string isFirstPremiumLogin = "isFirstPremiumLogin";
        private const bool _isFirstPremiumLogin = false;

        private const string isForeignIP = "isForeignIP";
        /// <summary>
        /// A persisted flag, separate from the session-only IsForeignNumber.
        /// </summary>
        private const bool _isForeignIP = false;

        private const string isNexusRedeemAvailable = "isNexusRedeemAvailable";
        /// <summary>
        /// Redeem availability reads false until it is stored.
        /// </summary>
        private const bool _isNexusRedeemAvailable = false;

        private const string ipAddress = "ipAddress";
        /// <summary>
        /// The IP address and the country name are both text with empty defaults.
        /// </summary>
        private const string _ipAddress = "";

        private const string ipCountryName = "ipCountryName";
        private const string _ipCountryName = "";

        private const string isDonationAvailabel = "isDonationAvailabel";
        /// <summary>
        /// Donation availability reads false until stored; DonationProperty is kept separately in
        /// memory.
        /// </summary>
        private const bool _isDonationAvailabel = false;

        private const string termsAndConditionsWebViewUrl = "termsAndConditionsWebViewUrl";
        /// <summary>
        /// Empty until TermsAndConditionsWebViewUrl is assigned.
        /// </summary>
        private const string _termsAndConditionsWebViewUrl = "";

        private const string isFirstFullfilmentCenterLogin = "isFirstFullfilmentCenterLogin";
        /// <summary>
        /// Reads false on a fresh install, unlike firstTimeDefault, which starts true.
        /// </summary>
        private const bool _isFirstFullfilmentCenterLogin = false;

        #endregion


        /// <summary>
        /// Every property reads and writes through the platform store on each access; nothing is
        /// cached in this class.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Returns "true" as text when nothing has been stored under the launch key.
        /// </summary>
        public static string GeneralSettings
        {
            // The string overload returns the stored text, or SettingsDefault when the key has
            // never been written.
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            // Overwrites any earlier value; no check is made on the text.
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }

        public static double LocationServiceDistance
        {
            // Returns 5 on a fresh install; any double written replaces it without a range check.
            get => AppSettings.GetValueOrDefault(LocationDistanceKey, LocationDistanceDefault);
            set => AppSettings.AddOrUpdateValue(LocationDistanceKey, value);
        }

        /// <summary>
        /// An empty string, not null, means no token is stored, so callers should test for empty.
        /// </summary>
        public static string CurrentAccessToken
        {
            get => AppSettings.GetValueOrDefault(accessTocken, accessTockenDefault);
            // Assigning "" makes the token indistinguishable from the unset state.
            set => AppSettings.AddOrUpdateValue(accessTocken, value);
        }

        public static string CurrentOTPCorrelation
        {
            get => AppSettings.GetValueOrDefault(otpCorrelation, otpCorrelationDefault);
            // Written and read as plain text; nothing here links it to the access token.
            set => AppSettings.AddOrUpdateValue(otpCorrelation, value);
        }

        public static string currentRefreshToken
        {
            get => AppSettings.GetValueOrDefault(refreshToken, refreshTokenDefault);
            // Independent of CurrentAccessToken, so clearing one leaves the other stored.
            set => AppSettings.AddOrUpdateValue(refreshToken, value);
        }

        /// <summary>
        /// Reads true before any sign-in has been recorded, because of the default above.
        /// </summary>
        public static bool isSignout
        {
            get => AppSettings.GetValueOrDefault(isSignOutToken, isSignOutTokenDefault);
            set => AppSettings.AddOrUpdateValue(isSignOutToken, value);
        }

        public static bool firstTimeFlag
        {
            // The first read on a fresh install returns true.
            get => AppSettings.GetValueOrDefault(firstTime, firstTimeDefault);
            set => AppSettings.AddOrUpdateValue(firstTime, value);
        }

        public static bool firstTimePopupFlag
        {
            get => AppSettings.GetValueOrDefault(firstTimePopup, firstTimePopupDefault);
            // Uses a separate key from firstTimeFlag.
            set => AppSettings.AddOrUpdateValue(firstTimePopup, value);
        }


        public static string UsersFullName
        {
            // Returns "" until a name is stored.
            get => AppSettings.GetValueOrDefault(usersFullNameId, usersFullNameIdDefault);
            set => AppSettings.AddOrUpdateValue(usersFullNameId, value);
        }

        public static bool deliveryAddressIsMe
        {
            // Defaults to true when nothing is stored.
            get => AppSettings.GetValueOrDefault(deliveryOptionIsMe, deliveryOptionIsMeDefault);
            set => AppSettings.AddOrUpdateValue(deliveryOptionIsMe, value);
        }

        /// <summary>
        /// Holds free text, defaulting to "Delivery"; pickupFlag reads and writes this same value.
        /// </summary>
        public static string deliveryOptionFlag
        {
            get => AppSettings.GetValueOrDefault(deliveryOption, deliveryOptionDefault);
            // Any text is accepted: storing "Pickup" makes pickupFlag true, and any other text
            // makes it false.
            set => AppSettings.AddOrUpdateValue(deliveryOption, value);
        }


        public static string outletIdFlag
        {
            // An empty string when no outlet has been stored.
            get => AppSettings.GetValueOrDefault(outletId, outletIdDefault);
            set => AppSettings.AddOrUpdateValue(outletId, value);
        }


        public static string cityIdFlag
        {
            // An empty string when no city has been stored.
            get => AppSettings.GetValueOrDefault(cityId, cityIdDefault);
            set => AppSettings.AddOrUpdateValue(cityId, value);
        }


        public static string deliveryAddressIdFlag
        {
            // An empty string when no address has been stored.
            get => AppSettings.GetValueOrDefault(deliveryAddressId, deliveryAddressIdDefault);
            set => AppSettings.AddOrUpdateValue(deliveryAddressId, value);
        }

        public static bool IsAvailibiltyCheckerAvailable
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(availibiltyCheckerId, availibiltyCheckerIdDefault);
            set => AppSettings.AddOrUpdateValue(availibiltyCheckerId, value);
        }

        /// <summary>
        /// True while the shopper's choice (deliveryOptionFlag) is store pickup.
        /// </summary>
        public static bool pickupFlag
        {
            // The comparison is ordinal and case-sensitive, so a stored "pickup" or "Pickup "
            // reads false; only the exact text "Pickup" reads true.
            get => deliveryOptionFlag == "Pickup";
            // Setting false always writes "Delivery", replacing any other text previously held by
            // deliveryOptionFlag.
            set => deliveryOptionFlag = value ? "Pickup" : "Delivery";
        }


        /// <summary>
        /// Get or set the Default currency
        /// </summary>
        public static string DefaultCurrency
        {
            // Returns "Rs." until another currency text is stored.
            get => AppSettings.GetValueOrDefault(currency, currencyDefault);
            set => AppSettings.AddOrUpdateValue(currency, value);
        }

        public static int MaxAvailabilityStores
        {
            // Uses the int overload and reads 2 on a fresh install.
            get => AppSettings.GetValueOrDefault(maxAvailabilityStores, maxAvailabilityStoresDefault);
            set => AppSettings.AddOrUpdateValue(maxAvailabilityStores, value);
        }

        public static int MaxSimilarProductsCount
        {
            // Reads 3 on a fresh install.
            get => AppSettings.GetValueOrDefault(maxSimilarProductsCount, maxSimilarProductsCountDefault);
            set => AppSettings.AddOrUpdateValue(maxSimilarProductsCount, value);
        }

        public static int MaxShoppigListItemsCount
        {
            // Reads 20 on a fresh install.
            get => AppSettings.GetValueOrDefault(maxShoppigListItemsCount, maxShoppigListItemsCountDefault);
            set => AppSettings.AddOrUpdateValue(maxShoppigListItemsCount, value);
        }

        public static string NexusProductCode
        {
            // An empty string until a code is stored.
            get => AppSettings.GetValueOrDefault(nexusProductCode, nexusProductCodeDefault);
            set => AppSettings.AddOrUpdateValue(nexusProductCode, value);
        }

        public static bool NexusItemAddedToCart
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(nexusItemAddedToCart, nexusItemAddedToCartDefault);
            set => AppSettings.AddOrUpdateValue(nexusItemAddedToCart, value);
        }

        public static bool RegisteredWithNexus
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(registeredWithNexus, registeredWithNexusDefault);
            set => AppSettings.AddOrUpdateValue(registeredWithNexus, value);
        }

        public static string NexusItemId
        {
            // Empty until it is set.
            get => AppSettings.GetValueOrDefault(nexusItemId, nexusItemIdDefault);
            set => AppSettings.AddOrUpdateValue(nexusItemId, value);
        }

        public static bool NexusMessageDoNotShow
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(nexusMessageDoNotShow, nexusMessageDoNotShowDefault);
            set => AppSettings.AddOrUpdateValue(nexusMessageDoNotShow, value);
        }

        /// <summary>
        /// This and the next three properties live only in memory: they reset on every app start,
        /// unlike the stored settings.
        /// </summary>
        public static int NexusPopupPoppedUpCount { get; set; } = 0;

        /// <summary>
        /// Session-only and separate from the persisted IsForeignIP; it starts false on each
        /// launch.
        /// </summary>
        public static bool IsForeignNumber { get; set; } = false;

        /// <summary>
        /// Null until assigned during the session.
        /// </summary>
        public static RegistrationStatus NexusRegistrationStatus { get; set; }

        /// <summary>
        /// Session-only and null until assigned.
        /// </summary>
        public static DonationCard DonationProperty { get; set; }

        public static double deliveryCharge
        {
            // Uses the double overload and reads 0 until a charge is stored.
            get => AppSettings.GetValueOrDefault(deliveryChageId, deliveryChageDefault);
            set => AppSettings.AddOrUpdateValue(deliveryChageId, value);
        }

        public static string DeliveryTimeSlotDynamicMessage
        {
            // Empty until a message is stored.
            get => AppSettings.GetValueOrDefault(deliveryTimeSlotId, deliveryTimeSlotDefalut);
            set => AppSettings.AddOrUpdateValue(deliveryTimeSlotId, value);
        }

        public static string defaultCategoryImage
        {
            // Returns "" until set; the four image properties below follow the same pattern under
            // their own keys.
            get => AppSettings.GetValueOrDefault(defaultCategoryImageId, _defaultCategoryImage);
            set => AppSettings.AddOrUpdateValue(defaultCategoryImageId, value);
        }

        public static string defaultItemImage
        {
            get => AppSettings.GetValueOrDefault(defaultItemImageId, _defaultItemImage);
            set => AppSettings.AddOrUpdateValue(defaultItemImageId, value);
        }

        public static string defaultItemThumbnail
        {
            get => AppSettings.GetValueOrDefault(defaultItemThumbnailId, _defaultItemThumbnail);
            set => AppSettings.AddOrUpdateValue(defaultItemThumbnailId, value);
        }

        public static string defaultUtilityImage
        {
            get => AppSettings.GetValueOrDefault(defaultUtilityImageId, _defaultUtilityImage);
            set => AppSettings.AddOrUpdateValue(defaultUtilityImageId, value);
        }

        public static string defaultUtilityThumbnail
        {
            get => AppSettings.GetValueOrDefault(defaultUtilityThumbnailId, _defaultUtilityThumbnail);
            set => AppSettings.AddOrUpdateValue(defaultUtilityThumbnailId, value);
        }

        /// <summary>
        /// Stored as a double; with nothing stored it reads 1.
        /// </summary>
        public static double pickupAvailableDays
        {
            get => AppSettings.GetValueOrDefault(pickupAvailableDaysID, _pickupAvailableDays);
            set => AppSettings.AddOrUpdateValue(pickupAvailableDaysID, value);
        }

        public static string dealsCatalogueDownloadUrl
        {
            // Empty until a URL is stored.
            get => AppSettings.GetValueOrDefault(dealsCatalogueDownloadUrlId, _dealsCatalogueDownloadUrl);
            set => AppSettings.AddOrUpdateValue(dealsCatalogueDownloadUrlId, value);
        }

        public static string CataloguesAndDealsURL
        {
            // Reads the key "defaultCataloguesAndDealsURL".
            get => AppSettings.GetValueOrDefault(cataloguesAndDealsUrl, _cataloguesAndDealsUrl);
            set => AppSettings.AddOrUpdateValue(cataloguesAndDealsUrl, value);
        }

        public static string UserGuideURL
        {
            // Empty until it is set.
            get => AppSettings.GetValueOrDefault(userGuideUrl, _userGuideUrl);
            set => AppSettings.AddOrUpdateValue(userGuideUrl, value);
        }

        public static bool EnableContactlessDelivery
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(enableContactlessDelivery, _enableContactlessDelivery);
            set => AppSettings.AddOrUpdateValue(enableContactlessDelivery, value);
        }

        public static bool ageVarificationFlag
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(ageVarification, ageVarificationDefault);
            set => AppSettings.AddOrUpdateValue(ageVarification, value);
        }

        public static string BirthdayDetail
        {
            // Returns the text as stored, with no conversion to a date.
            get => AppSettings.GetValueOrDefault(birthday, _birthday);
            set => AppSettings.AddOrUpdateValue(birthday, value);
        }

        public static string createDayDetail
        {
            // Handles text the same way as BirthdayDetail.
            get => AppSettings.GetValueOrDefault(createDay, _createDay);
            set => AppSettings.AddOrUpdateValue(createDay, value);
        }

        public static string liquorStartTimeDetail
        {
            // Returns "09:00" until another time text is stored; no format check happens on write.
            get => AppSettings.GetValueOrDefault(liquorStartTime, _liquorStartTime);
            set => AppSettings.AddOrUpdateValue(liquorStartTime, value);
        }

        public static string liquorEndTimeDetail
        {
            // Returns "21:00" until set; nothing here checks that it falls after the start time.
            get => AppSettings.GetValueOrDefault(liquorEndTime, _liquorEndTime);
            set => AppSettings.AddOrUpdateValue(liquorEndTime, value);
        }

        /// <summary>
        /// Upper quantity limit; starts at 1 like SoftMaxQuantity until the stored values are
        /// updated.
        /// </summary>
        public static double HardMaxQuantity
        {
            get => AppSettings.GetValueOrDefault(hardMaxQuantity, _hardMaxQuantity);
            set => AppSettings.AddOrUpdateValue(hardMaxQuantity, value);
        }

        public static double SoftMaxQuantity
        {
            get => AppSettings.GetValueOrDefault(softMaxQuantity, _softMaxQuantity);
            // Written independently of HardMaxQuantity; nothing here keeps the soft limit at or
            // below the hard limit.
            set => AppSettings.AddOrUpdateValue(softMaxQuantity, value);
        }

        public static string PhoneNumber
        {
            // Empty until it is set.
            get => AppSettings.GetValueOrDefault(phoneNumber, _phoneNumber);
            set => AppSettings.AddOrUpdateValue(phoneNumber, value);
        }

        /// <summary>
        /// Stored under the key "session"; empty string means no session has been saved.
        /// </summary>
        public static string SessionID
        {
            get => AppSettings.GetValueOrDefault(sessionID, _sessionID);
            set => AppSettings.AddOrUpdateValue(sessionID, value);
        }

        public static string ApiUsername
        {
            get => AppSettings.GetValueOrDefault(apiUsername, _apiUsername);
            // Empty until it is set.
            set => AppSettings.AddOrUpdateValue(apiUsername, value);
        }

        /// <summary>
        /// Kept in the same plain settings store as every other value here.
        /// </summary>
        public static string ApiPassword
        {
            get => AppSettings.GetValueOrDefault(apiPassword, _apiPassword);
            set => AppSettings.AddOrUpdateValue(apiPassword, value);
        }

        public static bool IsPremiumCustomer
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(isPremiumCustomer, _isPremiumCustomer);
            set => AppSettings.AddOrUpdateValue(isPremiumCustomer, value);
        }

        public static bool IsFirstPremiumLogin
        {
            // Reads false until it is set.
            get => AppSettings.GetValueOrDefault(isFirstPremiumLogin, _isFirstPremiumLogin);
            set => AppSettings.AddOrUpdateValue(isFirstPremiumLogin, value);
        }

        public static bool IsForeignIP
        {
            get => AppSettings.GetValueOrDefault(isForeignIP, _isForeignIP);
            // Persisted, unlike IsForeignNumber, so it keeps its value across restarts.
            set => AppSettings.AddOrUpdateValue(isForeignIP, value);
        }

        public static bool IsNexusRedeemAvailable
        {
            get => AppSettings.GetValueOrDefault(isNexusRedeemAvailable, _isNexusRedeemAvailable);
            // Reads false until it is set.
            set => AppSettings.AddOrUpdateValue(isNexusRedeemAvailable, value);
        }

        public static string IPAddress
        {
            get => AppSettings.GetValueOrDefault(ipAddress, _ipAddress);
            // Empty text until an address is stored.
            set => AppSettings.AddOrUpdateValue(ipAddress, value);
        }

        public static string IPCountryName
        {
            get => AppSettings.GetValueOrDefault(ipCountryName, _ipCountryName);
            // Empty text until a country name is stored.
            set => AppSettings.AddOrUpdateValue(ipCountryName, value);
        }

        public static bool IsDonationAvailabel
        {
            get => AppSettings.GetValueOrDefault(isDonationAvailabel, _isDonationAvailabel);
            // Reads false until it is set.
            set => AppSettings.AddOrUpdateValue(isDonationAvailabel, value);
        }

        public static string TermsAndConditionsWebViewUrl
        {
            get => AppSettings.GetValueOrDefault(termsAndConditionsWebViewUrl, _termsAndConditionsWebViewUrl);
            // Empty until a URL is stored.
            set => AppSettings.AddOrUpdateValue(termsAndConditionsWebViewUrl, value);
        }

        public static bool IsFirstFullfilmentCenterLogin
        {
            get => AppSettings.GetValueOrDefault(isFirstFullfilmentCenterLogin, _isFirstFullfilmentCenterLogin);
            // Reads false until it is set.
            set => AppSettings.AddOrUpdateValue(isFirstFullfilmentCenterLogin, value);
        }
    }
}
