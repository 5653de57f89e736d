/*
 * Backs a phone-number sign-in screen. It loads the phone-code reference list, lets the user pick
 * a country through a popup, cleans and validates the typed number, and sends either a phone login
 * request or a guest login. Initialize loads country codes only when no navigation data is passed.
 * InitializeFlagList fills the shared country list and preselects the Order 1 entry, setting
 * CountryCode, _min, _max and _countryId, which ValidateFields and the login request read later;
 * the country popup replaces them through InitializCountryFromPopup. A phone login confirms the
 * number, then passes the login result to the OTP view model, while a guest login stores tokens in
 * Settings and navigates directly.
 */
using NorteZa.PartialViews.Popups.CountryPickupPopups;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.SignUp.ViewModel;
using NorteZa.Utills;
using NorteZa.Services.SmsServices;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Helpers.DIBaseViewModel;
using System.Net;
using NorteZa.Helpers.Settings;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.Model;
using NorteZa.UserModule.OTP.Model;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.ViewModel;
using Xamarin.Forms;

namespace NorteZa.UserModule.SignIn.ViewModel
{
    public class SignInPhonenumViewModel : BaseViewModel
    {
        string _mobileNoEntryValues = string.Empty;
        public string MobileNoEntryValues
        {
            get { return _mobileNoEntryValues; }
            set
            {
                // The setter strips one leading zero, then drops non-digit characters before
                // storing. For example, "0 71-234" becomes " 71-234" and then "71234". Only one
                // zero goes, so "00712" is stored as "0712". Any exception is tracked and the
                // stored value stays unchanged.
                try
                {
                    // The raw incoming text is compared with the stored cleaned value. Typing
                    // "071234" over a stored "71234" therefore still counts as a change, and the
                    // cleaned value is raised back through PropertyChanged.
                    if (_mobileNoEntryValues != value)
                    {
                        if (!string.IsNullOrEmpty(value) && value.Substring(0, 1) == "0")
                        {
                            value = value.Substring(1);
                        }
                        value = GetValidMobileNoByReplacingInvalidChars(value);
                        _mobileNoEntryValues = value;
                        OnPropertyChanged(nameof(MobileNoEntryValues));
                        // Each accepted edit hides the validation error, so it disappears as soon
                        // as the user changes the number.
                        IsmobileNoEntryErrorMessageVisible = false;
                    }
                }
                catch (Exception exception)
                {
                    TrackError(exception);
                }
            }
        }
        private bool _ismobileNoEntryErrorMessageVisible;
        /// <summary>
        /// ValidateFields sets this to true when the number or country code fails and to false on
        /// success. Any change to MobileNoEntryValues also clears it.
        /// </summary>
        public bool IsmobileNoEntryErrorMessageVisible
        {
            set
            {
                if (_ismobileNoEntryErrorMessageVisible == value)
                {
                    return;
                }
                _ismobileNoEntryErrorMessageVisible = value;
                OnPropertyChanged("IsmobileNoEntryErrorMessageVisible");
            }
            get { return _ismobileNoEntryErrorMessageVisible; }
        }

        string _countryImage = string.Empty;
        public string CountryImage
        {
            set
            {
                if (_countryImage == value)
                {
                    return;
                }
                _countryImage = value;
                OnPropertyChanged("CountryImage");
            }
            get { return _countryImage; }
        }
        string _countryCode = string.Empty;
        public string CountryCode
        {
            set
            {
                if (_countryCode == value)
                {
                    return;
                }
                _countryCode = value;
                OnPropertyChanged("CountryCode");
            }
            get { return _countryCode; }
        }

        bool isClick = false;
        /// <summary>
        /// IsClick is the re-entry guard for the sign-in command. ExecuteCommandSignInBtnClicked
        /// sets it to true on entry and resets it to false on every exit path, including cancel,
        /// failure and exception.
        /// </summary>
        public bool IsClick
        {
            set
            {
                if (isClick == value)
                {
                    return;
                }
                isClick = value;
                OnPropertyChanged("IsClick");
            }
            get { return isClick; }
        }
        /// <summary>
        /// These length bounds are inclusive and used by ValidateFields. The defaults of 10 to 16
        /// apply until a country is chosen; the chosen country's Max and Min then replace them.
        /// </summary>
        int _max = 16;
        int _min = 10;
        /// <summary>
        /// This stays empty until a country is selected. It is sent with the phone login request
        /// and copied into the login result passed to the OTP page.
        /// </summary>
        string _countryId = string.Empty;

        /// <summary>
        /// InitializeFlagList appends to this list without clearing it first, and
        /// SelectCountryTapped hands it to the country popup.
        /// </summary>
        List<CountryFlagModel> _countryFlagList = new List<CountryFlagModel>();

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        public ICommand CreateNewAccountTap { get; set; }
        public ICommand CommandSignInBtnClicked { get; set; }
        public ICommand CommandSignInGuestBtnClicked { get; set; }
        public ICommand CommandSelectCountryTapped { get; set; }

        /// <summary>
        /// Each command wraps one of the async handlers below. Every construction also resets
        /// Settings.firstTimeFlag to false.
        /// </summary>
        public SignInPhonenumViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CreateNewAccountTap = new Command(async () => await NavigateToCreteSigninPage());
            CommandSignInBtnClicked = new Command(async () => await ExecuteCommandSignInBtnClicked());
            CommandSignInGuestBtnClicked = new Command(async () => await ExecuteCommandSignInGuestBtnClicked());
            CommandSelectCountryTapped = new Command(async () => await SelectCountryTapped());
            Settings.firstTimeFlag = false;
        }

        public override async Task Initialize(object navigationData)
        {

            try
            {
                // Country codes load only when no navigation data is passed. With navigation data
                // the list stays empty and no country is preselected.
                if (navigationData == null)
                {
                    await LoadCountryCodesAsync();
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Null or whitespace-only input becomes an empty string, because Convert.ToString(null)
        /// gives "" and Trim removes the spaces. Any other input keeps only the characters that
        /// char.IsNumber accepts, which also includes Unicode numerals beyond 0 to 9. If an
        /// exception occurs, the method returns null.
        /// </summary>
        string GetValidMobileNoByReplacingInvalidChars(string value)
        {
            string validMobileNumber = string.Empty;
            try
            {
                if (String.IsNullOrWhiteSpace(value))
                    validMobileNumber = Convert.ToString(value).Trim();
                else if (value.Count() > 0)
                {
                    if (value.All(char.IsNumber))
                    {
                        validMobileNumber = value;
                    }
                    else
                    {
                        validMobileNumber = value;
                        foreach (var item in value)
                        {
                            if (char.IsNumber(item) == false)
                            {
                                // Replace removes every occurrence of the character at once. For
                                // "7-1-2", the first '-' removes both dashes and the second
                                // iteration finds nothing left to remove.
                                validMobileNumber = validMobileNumber.Replace(item.ToString(), string.Empty);
                            }
                        }
                    }
                }
                else
                    validMobileNumber = value;
            }
            catch (Exception exception)
            {
                TrackError(exception);
                validMobileNumber = null;
            }
            return validMobileNumber;
        }
        /// <summary>
        /// Requests the phone-code reference data behind a loading dialog, and hides the dialog on
        /// every path: success, failed status and exception. A response with isSuccess false shows
        /// the server's error message. A BadRequest shows the response title, and any other failing
        /// status closes the dialog silently.
        /// </summary>
        public async Task LoadCountryCodesAsync()
        {
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
            try
            {
                var objReferenceDataRequest = new ReferenceDataRequest();
                objReferenceDataRequest.type = Constants.REF_PHONE_CODES;
                objReferenceDataRequest.parentId = string.Empty;
                objReferenceDataRequest.deliveryAddressId = string.Empty;
                objReferenceDataRequest.storeId = string.Empty;
                objReferenceDataRequest.clientId = Constants.CLIENT_ID;
                objReferenceDataRequest.deviceId = Constants.DEVICE_ID;
                objReferenceDataRequest.deviceType = Constants.DEVICE_TYPE;
                var response = await ApiManager.GetReferenceDataOpen(objReferenceDataRequest);
                if (response.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var cityInfo = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(response);
                    if (cityInfo.isSuccess)
                    {
                        // This fills the country list and preselects the default country, so
                        // CountryCode and the length bounds are set before the user types.
                        InitializeFlagList(cityInfo.result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(cityInfo.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        var cityInfo = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                        await DialogService.ShowAlertAsync(cityInfo.title, "Message", "OK");
                    }
                }
            }
            catch (Exception exception)
            {
                DialogService.HideLoading();
                TrackError(exception);
            }
        }

        async Task NavigateToCreteSigninPage()
        {
            try
            {
                await NavigationService.NavigateToAsync<SignUpPhonenumViewModel>();
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        async Task ExecuteCommandSignInBtnClicked()
        {
            try
            {
                // This runs before the click guard, so on Android SMS retrieval listening starts
                // on every tap, including taps ignored while a request is in progress.
                if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    CommonServices.ListenToSmsRetriever();
                }
                if (!IsClick)
                {
                    IsClick = true;
                    if (ValidateFields())
                    {
                        PhoneNumberConfirmationPopup popuPhoneConfirmation = new PhoneNumberConfirmationPopup();
                        // For example, CountryCode "+94" and number "712345678" display as "(+94)
                        // 712345678".
                        popuPhoneConfirmation.UserPhoneNumber = "(" + CountryCode + ") " + MobileNoEntryValues;
                        await PopupNavigation.Instance.PushAsync(popuPhoneConfirmation);
                        // The await waits until the confirmation popup closes. Only a returned
                        // false cancels and re-enables the button; a null result continues to the
                        // login request.
                        object popupResult = await popuPhoneConfirmation.PopupClosedTask;
                        if (popupResult != null && (bool)popupResult == false)
                        {
                            IsClick = false;
                            return;
                        }

                        var objUserAttribute = new UserAttributesModel();
                        // The number is sent without the country code, and the country is
                        // identified separately through _countryId.
                        objUserAttribute.phoneNumber = MobileNoEntryValues;
                        objUserAttribute.correlationId = string.Empty;
                        objUserAttribute.otp = string.Empty;
                        objUserAttribute.countryId = _countryId;

                        DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                        var objUserLoginRequestModel = new LoginRequestModel();
                        objUserLoginRequestModel.action = Constants.LOGIN_SERVICE;
                        objUserLoginRequestModel.attributes = objUserAttribute;
                        objUserLoginRequestModel.deviceId = Constants.DEVICE_ID;
                        objUserLoginRequestModel.clientId = Constants.CLIENT_ID;
                        // The phone login sends the runtime platform name as deviceType, whereas
                        // the guest login sends Constants.DEVICE_TYPE.
                        objUserLoginRequestModel.deviceType = Xamarin.Forms.Device.RuntimePlatform;
                        var response = await ApiManager.SignInUser(objUserLoginRequestModel);
                        if (response.IsSuccessStatusCode)
                        {
                            var tokenInfo = await ApiResponseDeserializer.GetResponseDeserialized<LoginResponseModel>(response);
                            if (tokenInfo.isSuccess)
                            {
                                DialogService.HideLoading();
                                IsClick = false;
                                // The country and number are copied into the result so the OTP
                                // page receives them along with the server's login data.
                                tokenInfo.result.countryId = _countryId;
                                tokenInfo.result.mobileNo = MobileNoEntryValues;
                                // The countdown is stopped before navigating to the OTP page.
                                CountdownService.Stop();
                                await NavigationService.NavigateToAsync<SignInOTPpageViewModel>(tokenInfo.result);
                            }
                            else
                            {
                                DialogService.HideLoading();
                                IsClick = false;
                                // Error code "E0073" opens the OTP request validation popup; every
                                // other error code shows the server message in a plain alert.
                                if (tokenInfo.Error.Code == "E0073")
                                {
                                    OTPRequestValidationPopup otpRequestValidationPopup = new OTPRequestValidationPopup();
                                    await PopupNavigation.Instance.PushAsync(otpRequestValidationPopup);
                                }
                                else
                                {
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Message", tokenInfo.Error.Message, "OK");
                                }
                            }
                        }
                        else
                        {
                            DialogService.HideLoading();
                            IsClick = false;
                            // Failing statuses other than BadRequest only hide the loading dialog
                            // and re-enable the button, without any message.
                            if (response.StatusCode == HttpStatusCode.BadRequest)
                            {
                                var cityInfo = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                                await DialogService.ShowAlertAsync(cityInfo.title, "Message", "OK");
                            }
                        }
                    }
                    else
                    {
                        IsClick = false;
                    }

                }
            }
            catch (Exception exception)
            {
                DialogService.HideLoading();
                IsClick = false;
                TrackError(exception);
            }
        }

        /// <summary>
        /// A number is valid when it is non-empty, its length lies within _min to _max inclusive,
        /// and a country code is set. With the default bounds, a 9-digit number fails; after
        /// choosing a country with Min 9, it passes. The return value is read back from the error
        /// flag just set, so the result and the visible error always agree. Exceptions are tracked
        /// and rethrown to the caller's catch block.
        /// </summary>
        bool ValidateFields()
        {
            try
            {
                var isValid = true;
                if (!string.IsNullOrEmpty(MobileNoEntryValues) && MobileNoEntryValues.Length >= _min && MobileNoEntryValues.Length <= _max && !string.IsNullOrEmpty(CountryCode))
                {
                    IsmobileNoEntryErrorMessageVisible = false;
                }
                else
                {
                    IsmobileNoEntryErrorMessageVisible = true;
                }
                if (IsmobileNoEntryErrorMessageVisible == true)
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }
             
                return isValid;

            }
            catch (Exception exception)
            {
                TrackError(exception);
                throw;
            }
        }

        async Task SelectCountryTapped()
        {
            try
            {
                // The popup receives this view model so it can report the choice back through
                // InitializCountryFromPopup.
                await PopupNavigation.Instance.PushAsync(new CountrySelect(this, _countryFlagList));
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// A null selection is ignored. Otherwise the displayed flag, the code, the length bounds
        /// and the country id are replaced. The number already typed is neither revalidated nor
        /// cleared.
        /// </summary>
        public void InitializCountryFromPopup(CountryFlagModel _selectedFlag)
        {
            try
            {
                if (_selectedFlag != null)
                {
                    CountryImage = _selectedFlag.CountryImage;
                    CountryCode = _selectedFlag.CountryCode;
                    _max = _selectedFlag.Max;
                    _min = _selectedFlag.Min;
                    _countryId = _selectedFlag.CountryId;
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Maps each reference result to a country: id becomes CountryId, description becomes the
        /// name, thumbnail becomes the image, and name becomes the dial code. A null profList
        /// throws inside the loop, and the exception is tracked.
        /// </summary>
        void InitializeFlagList(List<ReferenceDataResult> profList)
        {
            try
            {
                if (_countryFlagList != null)
                {
                    foreach (ReferenceDataResult CountryFlagData in profList)
                    {
                        _countryFlagList.Add(new CountryFlagModel
                        {
                            CountryId = CountryFlagData.id,
                            CountryName = CountryFlagData.description,
                            CountryImage = CountryFlagData.thumbnail,
                            CountryCode = CountryFlagData.name,
                            Max = CountryFlagData.max,
                            Min = CountryFlagData.min,
                            Order = CountryFlagData.order
                        });
                    }
                    if (_countryFlagList.Any())
                    {
                        // The first entry with Order 1 becomes the default selection. If there is
                        // none, CountryCode stays empty and ValidateFields fails until the user
                        // picks a country.
                        var selectedFlag = _countryFlagList.FirstOrDefault(x => x.Order == 1);
                        if (selectedFlag != null)
                        {
                            CountryImage = selectedFlag.CountryImage;
                            CountryCode = selectedFlag.CountryCode;
                            _max = selectedFlag.Max;
                            _min = selectedFlag.Min; 
                            _countryId = selectedFlag.CountryId;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);

            }
        }


        /// <summary>
        /// Logs in as a guest using the OTP action with constant correlation and OTP values and an
        /// empty phone number. Unlike the phone login, it has no confirmation popup and no IsClick
        /// guard, and it sends no countryId.
        /// </summary>
        async Task ExecuteCommandSignInGuestBtnClicked()
        {
            try
            {
                var objUserAttribute = new UserAttributesModel();
                objUserAttribute.phoneNumber = string.Empty;
                objUserAttribute.correlationId = Constants.GUEST_CORRELATIONID;
                objUserAttribute.otp = Constants.GUEST_OTP;

                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var objUserLoginRequestModel = new LoginRequestModel();
                objUserLoginRequestModel.action = Constants.OTP_SERVICE;
                objUserLoginRequestModel.attributes = objUserAttribute;
                objUserLoginRequestModel.deviceId = Constants.DEVICE_ID;
                objUserLoginRequestModel.clientId = Constants.CLIENT_ID;
                objUserLoginRequestModel.deviceType = Constants.DEVICE_TYPE;
                var response = await ApiManager.SignInUser(objUserLoginRequestModel);
                if (response.IsSuccessStatusCode)
                {
                    var tokenInfo = await ApiResponseDeserializer.GetResponseDeserialized<OTPResponseModel>(response);
                    if (tokenInfo.isSuccess)
                    {
                        DialogService.HideLoading();
                        // When result is null, only the loading dialog is hidden and no navigation
                        // happens.
                        if (tokenInfo.result != null)
                        {
                            // The access token, refresh token and correlation id are stored in
                            // Settings, and the first-time popup and sign-out flags are cleared.
                            Settings.CurrentAccessToken = tokenInfo.result.accessToken;
                            Settings.CurrentOTPCorrelation = tokenInfo.result.correlationId;
                            Settings.currentRefreshToken = tokenInfo.result.refreshToken;
                            Settings.firstTimePopupFlag = false;
                            Settings.isSignout = false;

                            if (tokenInfo.result.userDefaults != null)
                            {
                                // Delivery settings are written only when an address is already
                                // added. The order type name "Delivery" stores objectId as the
                                // delivery address and clears the outlet; "Pickup" does the
                                // reverse; any other name leaves both flags as they were.
                                if (tokenInfo.result.isDeliveryAddressAdded)
                                {
                                    Settings.deliveryOptionFlag = tokenInfo.result.userDefaults.orderType.orderTypeName;
                                    if (Settings.deliveryOptionFlag == "Delivery" && tokenInfo.result.isDeliveryAddressAdded == true)
                                    {
                                        Settings.outletIdFlag = string.Empty;
                                        Settings.deliveryAddressIdFlag = tokenInfo.result.userDefaults.orderType.objectId;
                                    }
                                    else if (Settings.deliveryOptionFlag == "Pickup" && tokenInfo.result.isDeliveryAddressAdded == true)
                                    {
                                        Settings.outletIdFlag = tokenInfo.result.userDefaults.orderType.objectId;
                                        Settings.deliveryAddressIdFlag = string.Empty;
                                    }
                                }
                                //some times currency would null from API so added null coditio
                                if (tokenInfo.result.userDefaults.currency != null)
                                {
                                    Settings.DefaultCurrency = tokenInfo.result.userDefaults.currency.displayValue;
                                }
                            }
                            // A guest without an address goes to the delivery and pickup choice.
                            // Otherwise the guest goes to the progress page, which is given the
                            // home category view model type as its target. Both routes then remove
                            // the last back-stack entry.
                            if (!tokenInfo.result.isDeliveryAddressAdded)
                            {
                                await NavigationService.NavigateToAsync<DeliveryPickupViewModel>();
                                await NavigationService.RemoveLastFromBackStackAsync();
                            }
                            else
                            {
                                await NavigationService.NavigateToAsync<ProgressIndicatorPageViewModel>(typeof(HomaMaincategoryViewModel));
                                await NavigationService.RemoveLastFromBackStackAsync();
                            }
                        }
                    }
                    else
                    {
                        DialogService.HideLoading();
                        await DialogService.ShowAlertAsync(tokenInfo.Error.Message, "Messsage", "OK");
                    }
                }
                else
                {
                    // A failing HTTP status only hides the loading dialog; unlike phone login, no
                    // BadRequest message is shown.
                    DialogService.HideLoading();
                }
            }
            catch (Exception exception)
            {
                DialogService.HideLoading();
                TrackError(exception);
            }
        }
    }
}
