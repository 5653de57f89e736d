/*
 * Runs start-up work behind a progress page and then routes the user to the next page. The
 * constructor queues a fixed sequence on the main thread: look up the public IP, resolve its
 * country, fetch client settings, fetch the profile and refresh the stored search strings. Each
 * step writes its results into the static Settings store or a local repository and wraps its work
 * in its own try/catch. Separately, PreInitializeParameters keeps the navigation argument in
 * NavigationProperty, and AppearingCurrentPage passes it to nextLoad. After a five-second pause
 * and a connectivity check, nextLoad picks the next page by comparing that argument with
 * view-model types or the strings "SSO" and "NOTIFICATION". Nothing in this class makes nextLoad
 * wait for the start-up sequence.
 */
using NorteZa.Services.NetworkServices;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.Profile.Model;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.UserModule.SignUp.ViewModel;
using NorteZa.Utills;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.InputKit.Shared.Helpers;
using Syncfusion.SfTabView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Settings = NorteZa.Helpers.Settings;

namespace NorteZa.PartialViews.Views.ProgressIndicatorPage.ViewModel
{
    public class ProgressIndicatorPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns HTTP responses into typed models for the settings, search, refresh-token and
        /// profile calls.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Used by nextLoad to clear stored cart items whenever it sends the user back to sign-in.
        /// </summary>
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        /// <summary>
        /// Holds the local search-string table that LoadSearchString rewrites.
        /// </summary>
        private readonly IViewModelRepositoryService<SearchRepositoryService> SearchRepository;
        
        private ObservableCollection<ClientSettingResult> _settingDataList;

        /// <summary>
        /// Replaced as a whole by loadSettingDataAsync; the setter raises change notification so
        /// bound views see the new list.
        /// </summary>
        public ObservableCollection<ClientSettingResult> SettingDataList
        {
            get => _settingDataList;
            set
            {
                _settingDataList = value;
                OnPropertyChanged(nameof(SettingDataList));
            }
        }

        /// <summary>
        /// Holds the argument handed over in PreInitializeParameters until AppearingCurrentPage
        /// forwards it to nextLoad. It stays null if that method has not run, and then nextLoad
        /// matches no branch.
        /// </summary>
        public object NavigationProperty
        {
            get => navigationProperty;
            set
            {
                navigationProperty = value;
                OnPropertyChanged(nameof(NavigationProperty));
            }
        }

        private object navigationProperty;

        // default constructor
        public ProgressIndicatorPageViewModel(IViewModelRepositoryService<SearchRepositoryService> _searchRepository, IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _CartItemsRepository;
            SearchRepository = _searchRepository;
            // BeginInvokeOnMainThread only queues the lambda, so the constructor returns before
            // any request finishes. GetCountryData must follow GetIPAdress because it uses the
            // address that call returns; the last three calls take no input from each other.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // An empty string comes back when the lookup fails, and GetCountryData still runs
                // with it.
                string ipAddress = await GetIPAdress();
                await GetCountryData(ipAddress);
                await loadSettingDataAsync();
                await LoadProfileDataAsync();
                await LoadSearchString();
            });
        }

        /// <summary>
        /// Fetches the device's public address as plain text from the configured URL, stores it in
        /// Settings.IPAddress and returns it. On any exception it returns an empty string and
        /// leaves the stored address as it was.
        /// </summary>
        public async Task<string> GetIPAdress()
        {
            try
            {
                var httpClient = new HttpClient();
                string externalIp = await httpClient.GetStringAsync(RentenorApiConfig.PublicIpUrl);
                Settings.Settings.IPAddress = externalIp;
                return externalIp;

            }
            catch (Exception exc)
            {
                return "";
            }
        }

        /// <summary>
        /// Looks up the country for an address and records whether it is foreign. A failed request,
        /// a non-success status or a reply without countryCode leaves both settings unchanged,
        /// because the status check or the catch stops the work first.
        /// </summary>
        public async Task GetCountryData(string id)
        {
            try
            {
                // A request built from the address string. If "id" is empty, the address
                // part is simply left out.
                var urlval = RentenorApiConfig.IpCountryUrl + id;

                using (var client = new HttpClient())
                {
                    // GetAsync is given the full absolute URL, so the request goes to that URL and
                    // the BaseAddress set here does not change it.
                    client.BaseAddress = new Uri(urlval);

                    HttpResponseMessage response = await client.GetAsync(urlval);

                    if (response.IsSuccessStatusCode)
                    {
                        var jsonString = await response.Content.ReadAsStringAsync();
                        // The body is read as a flat map of string keys and values; only
                        // countryCode and country are used from it.
                        Dictionary<string, string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);

                        // Only the exact, case-sensitive code "LK" counts as local; for example a
                        // reply with countryCode "IN" sets IsForeignIP to true. The country name
                        // is stored in both branches.
                        if (dict["countryCode"].ToString() != "LK")
                        {
                            Settings.Settings.IsForeignIP = true;
                            Settings.Settings.IPCountryName = dict["country"].ToString();
                        }
                        else
                        {
                            Settings.Settings.IsForeignIP = false;
                            Settings.Settings.IPCountryName = dict["country"].ToString();
                        }

                    }

                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Replaces the locally stored search strings with the list from the reference-data
        /// endpoint, one SearchTable row per item code and name.
        /// </summary>
        async Task LoadSearchString()
        {
            try
            {

                ReferenceDataRequest referenceDataRequest = new ReferenceDataRequest();
                referenceDataRequest.type = Constants.SEARCH_STRING;
                referenceDataRequest.parentId = "";
                referenceDataRequest.deliveryAddressId = "";
                referenceDataRequest.storeId = "";
                // The "s" format yields a sortable local time in yyyy-MM-ddTHH:mm:ss form with no
                // time-zone offset.
                referenceDataRequest.date = System.DateTime.Now.ToString("s");
                referenceDataRequest.isActive = true;
                referenceDataRequest.clientId = "";
                referenceDataRequest.deviceId = Constants.DEVICE_ID;
                referenceDataRequest.deviceType = Constants.DEVICE_TYPE;

                HttpResponseMessage responseMessage = await ApiManager.GetReferenceData(referenceDataRequest);
                if (responseMessage.IsSuccessStatusCode)
                {

                    // This runs as soon as the HTTP status is successful, before the body is
                    // deserialized or isSuccess is checked, so it happens even when the reply then
                    // reports failure.
                    await SearchRepository.RemoveRecord();

                    SearchStringResponseModel response = await ApiResponseDeserializer.GetResponseDeserialized<SearchStringResponseModel>(responseMessage);

                    if (response.isSuccess)
                    {
                        var result = new ObservableCollection<SearchResultModel>(response.result);

                        // Rows are inserted one awaited call at a time. An exception partway
                        // through keeps the rows inserted so far and goes to TrackError.
                        foreach (SearchResultModel res in result)
                        {
                            var _searchData = new SearchTable() { ItemCode = res.itemCode, ItemName = res.itemName };
                            await SearchRepository.InsertRecord(_searchData);
                        }
                    }
                    else
                    {
                        // A reply with isSuccess false shows its error text, while a failing HTTP
                        // status shows nothing.
                        await DialogService.ShowAlertAsync(response.error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception exc)
            {
                TrackError(exc);
            }
        }

        /// <summary>
        /// Storing the page's navigation argument here is what lets AppearingCurrentPage route the
        /// user later.
        /// </summary>
        public override Task PreInitializeParameters(object navigationData)
        {
            NavigationProperty = navigationData;
            return base.PreInitializeParameters(navigationData);
        }

        /// <summary>
        /// Chooses the next page from navigationData and leaves the progress page. Nothing happens
        /// if the device is offline after the wait or if the argument matches no branch.
        /// </summary>
        public async Task nextLoad(object navigationData)
        {
            try
            {
                // The fixed five-second pause keeps the progress page on screen before any
                // navigation; connectivity is checked only after it.
                await Task.Delay(5000);
                if (CrossConnectivity.Current.IsConnected)
                {

                    // navigationData is an object, so == compares references. This works because
                    // typeof returns the same Type instance each time, so the caller must pass the
                    // Type itself, such as typeof(SignUpThankyouViewModel), not a view-model
                    // instance.
                    if (navigationData == typeof(HomaMaincategoryViewModel))
                    {
                        await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>();
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else if (navigationData == typeof(SignUpThankyouViewModel))
                    {
                        await NavigationService.NavigateToAsync<SignUpThankyouViewModel>();
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else if (navigationData == typeof(SignUpOTPpageViewModel))
                    {
                        await NavigationService.NavigateToAsync<SignUpOTPpageViewModel>();
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else if (navigationData == typeof(SignUpCreateAccountViewModel))
                    {
                        await NavigationService.NavigateToAsync<SignUpCreateAccountViewModel>();
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else if ((string)navigationData == "SSO")
                    {

                        // Both SSO and NOTIFICATION need a valid token for a non-guest user;
                        // otherwise the same sign-out path runs.
                        if (AuthService.IsValidToken() && !AuthService.IsGuest())
                        {
                            // Refreshes the stored tokens, then opens the home page.
                            await GetRefreshTocken();
                        }
                        else
                        {
                            // The access token, OTP correlation and refresh token are cleared
                            // between the two isSignout writes, which leave isSignout true at the
                            // end.
                            Settings.Settings.isSignout = false;

                            Settings.Settings.CurrentAccessToken = string.Empty;
                            Settings.Settings.CurrentOTPCorrelation = string.Empty;
                            Settings.Settings.currentRefreshToken = string.Empty;

                            Settings.Settings.isSignout = true;

                            await NavigationService.NavigateToAsync<SignInPhonenumViewModel>();
                            // The earlier back-stack entries are removed after sign-in opens. The
                            // cart records and NexusItemAddedToCart are reset only after both
                            // navigation calls finish.
                            await NavigationService.RemoveBackStackAsync();

                            await CartItemsRepository.RemoveRecord();
                            Helpers.Settings.Settings.NexusItemAddedToCart = false;
                        }
                    }
                    else if ((string)navigationData == "NOTIFICATION")
                    {
                        if (AuthService.IsValidToken() && !AuthService.IsGuest())
                        {
                            // Opens the home page with the Notifications tab name as its argument;
                            // unlike the other branches, the back stack is not trimmed here.
                            await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>(HomeCategoryTabSwitcher.Notifications.ToString());

                        }
                        else
                        {

                            Settings.Settings.isSignout = false;

                            Settings.Settings.CurrentAccessToken = string.Empty;
                            Settings.Settings.CurrentOTPCorrelation = string.Empty;
                            Settings.Settings.currentRefreshToken = string.Empty;

                            Settings.Settings.isSignout = true;

                            await NavigationService.NavigateToAsync<SignInPhonenumViewModel>();
                            await NavigationService.RemoveBackStackAsync();

                            await CartItemsRepository.RemoveRecord();
                            Helpers.Settings.Settings.NexusItemAddedToCart = false;
                        }

                    }
                }
            }
            catch (Exception exc)
            {
                TrackError(exc);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Fetches client settings and copies individual entries, looked up by their type string,
        /// into static Settings values.
        /// </summary>
        async Task loadSettingDataAsync()
        {
            try
            {
                ClientSettingRequest _request = new ClientSettingRequest()
                {
                    action = Constants.ACTION_SETTING,
                    clientId = Constants.CLIENT_ID,
                };

                HttpResponseMessage _data = await ApiManager.ClientSettings(_request);
                if (_data.IsSuccessStatusCode)
                {
                    ClientSettingResponse SettingData = await ApiResponseDeserializer.GetResponseDeserialized<ClientSettingResponse>(_data);

                    if (SettingData.isSuccess)
                    {
                        // SettingDataList is replaced as a whole, which raises its change
                        // notification before any derived setting is written.
                        SettingDataList = new ObservableCollection<ClientSettingResult>(SettingData.result);

                        if (SettingDataList != null)
                        {
                            // Only the first entry with type DefaultImageUrls is used; its
                            // valueList is a list of small dictionaries.
                            var defaultImageUrls = SettingDataList.Where(o => o.type == "DefaultImageUrls").FirstOrDefault()?.valueList;
                            if (defaultImageUrls != null)
                            {
                                foreach (var keyValuePair in defaultImageUrls)
                                {
                                    // The else-if chain takes at most one key per dictionary, in
                                    // the order listed. For example, a dictionary holding both
                                    // defaultItemImage and defaultItemThumbnail sets only
                                    // defaultItemImage.
                                    if (keyValuePair.ContainsKey("defaultCategoryImage"))
                                        Settings.Settings.defaultCategoryImage = keyValuePair["defaultCategoryImage"];
                                    else if (keyValuePair.ContainsKey("defaultItemImage"))
                                        Settings.Settings.defaultItemImage = keyValuePair["defaultItemImage"];
                                    else if (keyValuePair.ContainsKey("defaultItemThumbnail"))
                                        Settings.Settings.defaultItemThumbnail = keyValuePair["defaultItemThumbnail"];
                                    else if (keyValuePair.ContainsKey("defaultUtilityImage"))
                                        Settings.Settings.defaultUtilityImage = keyValuePair["defaultUtilityImage"];
                                    else if (keyValuePair.ContainsKey("defaultUtilityThumbnail"))
                                        Settings.Settings.defaultUtilityThumbnail = keyValuePair["defaultUtilityThumbnail"];
                                }
                            }

                            // Convert turns a missing entry (null) into false or 0, so an absent
                            // setting resets these values instead of keeping older ones. A value
                            // that is present but cannot be parsed throws, and the catch then
                            // skips every later line.
                            Settings.Settings.IsAvailibiltyCheckerAvailable = Convert.ToBoolean((SettingDataList.Where(x => x.type == WebviewType.AvailabilityCheckerAvailability.ToString()).Select(y => y.value).FirstOrDefault()));

                            // For string settings, FirstOrDefault()?.value gives null when the
                            // type is absent.
                            Settings.Settings.NexusProductCode = SettingDataList.Where(o => o.type == "NexusProductCode").FirstOrDefault()?.value;
                            // dealsCatalogueDownloadUrl and CataloguesAndDealsURL below are both
                            // filled from the same DealsCatalogueDownloadUrl entry.
                            Settings.Settings.dealsCatalogueDownloadUrl = SettingDataList.Where(o => o.type == "DealsCatalogueDownloadUrl").FirstOrDefault()?.value;
                            Settings.Settings.MaxShoppigListItemsCount = Convert.ToInt32(SettingDataList.Where(o => o.type == "AvailabilityCheckerMaxItemCount").FirstOrDefault()?.value);
                            Settings.Settings.MaxAvailabilityStores = Convert.ToInt32(SettingDataList.Where(o => o.type == "AvailabilityCheckerMaxOutletCount").FirstOrDefault()?.value);
                            Settings.Settings.pickupAvailableDays = Convert.ToDouble(SettingDataList.Where(o => o.type == "AvailableOrderDayCount").FirstOrDefault()?.value);
                            Settings.Settings.LocationServiceDistance = Convert.ToDouble(SettingDataList.Where(o => o.type == "AvailabilityCheckerOutletMaxDistance").FirstOrDefault()?.value);
                            Settings.Settings.IsDonationAvailabel = Convert.ToBoolean(SettingDataList.Where(o => o.type == "IsDonationAvailabel").FirstOrDefault()?.value);
                            Settings.Settings.TermsAndConditionsWebViewUrl = SettingDataList.Where(o => o.type == WebviewType.TermsAndConditionsWebViewUrl.ToString()).FirstOrDefault()?.value;
                            Settings.Settings.CataloguesAndDealsURL = SettingDataList.Where(o => o.type == "DealsCatalogueDownloadUrl").FirstOrDefault()?.value;
                            Settings.Settings.UserGuideURL = SettingDataList.Where(o => o.type == "UserGuideUrl").FirstOrDefault()?.value;
                            Settings.Settings.EnableContactlessDelivery = Convert.ToBoolean(SettingDataList.Where(o => o.type == "EnableContactlessDelivery").FirstOrDefault()?.value);
                            Settings.Settings.DeliveryTimeSlotDynamicMessage = SettingDataList.Where(o => o.type == "DeliveryDateTimeLabel").FirstOrDefault()?.value;

                            string strLiquorTimeDetail = SettingDataList.Where(o => o.type == "LiquorAvailableTime").FirstOrDefault()?.value;
                            // The value is split at '-' into a start part and an end part. For
                            // example, "10:00-22:00" gives "10:00" and "22:00", and any further
                            // hyphen-separated parts are ignored.
                            if (!string.IsNullOrEmpty(strLiquorTimeDetail))
                            {
                                var liquorTimeDetail = strLiquorTimeDetail.Split('-');
                                Settings.Settings.liquorStartTimeDetail = liquorTimeDetail[0];
                                Settings.Settings.liquorEndTimeDetail = liquorTimeDetail[1];
                            }

                            // Positions matter: the first dictionary sets the hard limit and the
                            // second the soft limit. For example, [{Type: Hard, MaxQuantity: "6"},
                            // {Type: Soft, MaxQuantity: "12"}] gives 6 and 12. ContainsValue
                            // checks every value in the dictionary, not only Type.
                            List<Dictionary<string, string>> liquorMaxQuantity = SettingDataList.Where(o => o.type == "LiquorSubDepartments").FirstOrDefault()?.valueList;
                            if (liquorMaxQuantity != null)
                            {
                                if (liquorMaxQuantity[0].ContainsKey("Type") && liquorMaxQuantity[0].ContainsValue("Hard"))
                                    Settings.Settings.HardMaxQuantity = double.Parse(liquorMaxQuantity[0]["MaxQuantity"]);

                                if (liquorMaxQuantity[1].ContainsKey("Type") && liquorMaxQuantity[1].ContainsValue("Soft"))
                                    Settings.Settings.SoftMaxQuantity = double.Parse(liquorMaxQuantity[1]["MaxQuantity"]);
                            }

                            // Reads from SettingData.result rather than SettingDataList. The flag
                            // is true only when the single entry of that type has the value
                            // exactly "true", so "True" gives false.
                            Helpers.Settings.Settings.IsNexusRedeemAvailable = Convert.ToBoolean(SettingData.result.Where(a => a.type == Constants.NexusRedemption_ID).SingleOrDefault().value == "true" ? true : false);
                        }
                    }
                    else
                    {
                        // A reply with isSuccess false shows the server's error text; a failing
                        // HTTP status instead only hides the loading overlay.
                        await DialogService.ShowAlertAsync(SettingData.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception exc)
            {
                TrackError(exc);
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Exchanges the stored refresh token for a new token pair. When a result comes back, it
        /// saves both tokens and opens the home page; otherwise the user stays on this page, seeing
        /// an alert or nothing.
        /// </summary>
        async Task GetRefreshTocken()
        {
            try
            {
                DialogService.ShowLoading("Authenticating...", Constants.DEFAULT_MASK_TYPE);

                RefreshTockenRequestModel _request = new RefreshTockenRequestModel();
                _request.action = Constants.TOCKEN_SERVICE;
                Attributes _attributes = new Attributes()
                {
                    refreshToken = Settings.Settings.currentRefreshToken
                };

                _request.attributes = _attributes;
                _request.deviceId = Constants.DEVICE_ID;
                _request.clientId = Constants.CLIENT_ID;
                _request.deviceType = Constants.DEVICE_TYPE;

                string json = JsonConvert.SerializeObject(_request);

                HttpResponseMessage _data = await ApiManager.RefreshTocken(_request);
                if (_data.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    RefreshTockenResponseModel RefreshtockenData = await ApiResponseDeserializer.GetResponseDeserialized<RefreshTockenResponseModel>(_data);

                    if (RefreshtockenData.isSuccess)
                    {
                        if (RefreshtockenData.result != null)
                        {
                            //UPDATING STORED ACCESS TOKEN
                            Settings.Settings.CurrentAccessToken = RefreshtockenData.result.accessToken;
                            // Both tokens are written before navigating; a null result skips both
                            // writes, and no navigation happens.
                            Settings.Settings.currentRefreshToken = RefreshtockenData.result.refreshToken;
                            await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>();
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(RefreshtockenData.error.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync("Server Error.", Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                }
            }
            catch (Exception exc)
            {
                TrackError(exc);
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Fetches the signed-in user's profile and caches the name, phone number, premium and
        /// first-login flags and the Nexus registration state.
        /// </summary>
        public async Task LoadProfileDataAsync()
        {

            try
            {
                // The view action is sent with empty attribute fields.
                ProfileAttributes _attributes = new ProfileAttributes();
                _attributes.titleId = "";
                _attributes.firstName = "";
                _attributes.lastName = "";
                _attributes.email = "";
                ProfileRequestModel _request = new ProfileRequestModel();
                _request.action = Constants.PROFILE_VIEW;
                _request.attributes = _attributes;
                _request.clientId = Constants.CLIENT_ID;
                _request.deviceId = Constants.DEVICE_ID;
                _request.deviceType = Constants.DEVICE_TYPE;

                string json = JsonConvert.SerializeObject(_request);

                HttpResponseMessage data = await ApiManager.Profile(_request);
                if (data.IsSuccessStatusCode)
                {
                    var _data = await ApiResponseDeserializer.GetResponseDeserialized<ProfileResponseModel>(data);
                    if (_data?.isSuccess == true)
                    {
                        // For a guest only the greeting is set before returning, so the other
                        // profile settings keep their previous values.
                        if (AuthService.IsGuest())
                        {
                            Settings.Settings.UsersFullName = "Welcome Guest!";
                            return;
                        }

                        // String concatenation treats null as empty, so a missing last name gives
                        // the first name followed by a space.
                        Settings.Settings.UsersFullName = _data?.result?.FirstName + " " + _data?.result?.LastName;
                        Settings.Settings.IsPremiumCustomer = _data.result.isPremiumCustomer;
                        Settings.Settings.IsFirstPremiumLogin = _data.result.isFirstLogin;
                        Settings.Settings.PhoneNumber = _data.result.PhoneNoWithoutCCode;
                        Settings.Settings.IsFirstFullfilmentCenterLogin = _data.result.isFirstLoginForFullfilmentCenter;
                        // Picks the first registration entry of type Nexus. RegisteredWithNexus is
                        // true only when its status upper-cases to "YES", and false when the entry
                        // or its status is missing.
                        Settings.Settings.NexusRegistrationStatus = _data.result.RegistrationStatus?.FirstOrDefault(s => s.Type == "Nexus");
                        Settings.Settings.RegisteredWithNexus = Settings.Settings.NexusRegistrationStatus?.Status?.ToUpper() == "YES";
                    }
                }
            }
            catch (Exception exc)
            {
                TrackError(exc);
            }
        }

        /// <summary>
        /// Forwards the stored navigation argument, so it depends on PreInitializeParameters having
        /// run first.
        /// </summary>
        internal async Task AppearingCurrentPage(object obj)
        {
            await nextLoad(NavigationProperty);
        }
    }
}
