/*
 * Runs the one-time-code screen shown after a login request: four one-character boxes, a
 * two-minute countdown, verification with the server, and routing onward. Initialize takes the
 * LoginResult from the previous page and starts the countdown. CountDown ticks the countdown down
 * and, at zero, allows resend and shows the back button. A code is either typed into the boxes or
 * split into them by the SMS listener. The sign-in command checks the joined code, posts it with
 * the stored correlation id, saves tokens and order/currency defaults to Settings, reports the
 * device, and then navigates by whether the user is new and whether a delivery address exists.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.ViewModel;
using NorteZa.Services.DeviceService;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.SmsServices;
using NorteZa.UserModule.DeviceInfo.Model;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.OTP.Model;
using NorteZa.UserModule.SignIn.Model;
using NorteZa.UserModule.SignUp.ViewModel;
using NorteZa.Utills;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorteZa.UserModule.OTP.ViewModel 
{
    public class SignInOTPpageViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns HTTP responses into the typed models used below; injected through the constructor
        /// and shared by verification, resend and the device report.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Remaining time on the page; starts at two minutes and is set back to two minutes after a
        /// successful resend. CountDown reads and decrements this field, so it is the single source
        /// for the displayed Timer.
        /// </summary>
        private TimeSpan timer = new TimeSpan(0, 0, 2, 0);
        private bool visibleBackButton = true;
        /// <summary>
        /// Set from navigation data in Initialize. Verification reads phoneNumber and correlationId
        /// from it; resend reads mobileNo and countryId and writes back the new correlationId.
        /// </summary>
        private LoginResult _loginResult;
        /// <summary>
        /// Backing values of the four one-character code boxes, filled by the user or by
        /// AutoFillOTP.
        /// </summary>
        private string _otp1;
        private string _otp2;
        private string _otp3;
        private string _otp4;
        /// <summary>
        /// Becomes true only when the countdown reaches zero; ResendOTPCode does nothing while it
        /// is false.
        /// </summary>
        bool isClickResend;
        /// <summary>
        /// True while the countdown runs; set false when it reaches zero or when verification
        /// succeeds.
        /// </summary>
        bool isexpired;
        private bool _isShowText;

        public string otp1
        {
            get { return _otp1; }
            set
            {
                _otp1 = value;
                OnPropertyChanged(nameof(otp1));
            }
        }
        public string otp2
        {
            get { return _otp2; }
            set
            {
                _otp2 = value;
                OnPropertyChanged(nameof(otp2));
            }
        }
        public string otp3
        {
            get { return _otp3; }
            set
            {
                _otp3 = value;
                OnPropertyChanged(nameof(otp3));
            }
        }
        public string otp4
        {
            get { return _otp4; }
            set
            {
                _otp4 = value;
                OnPropertyChanged(nameof(otp4));
            }
        }

        public TimeSpan Timer
        {
            get { return timer; }
            set
            {
                timer = value;
                OnPropertyChanged(nameof(Timer));
            }
        }
        public bool IsClickResend
        {
            get
            {
                return isClickResend;
            }
            set
            {
                isClickResend = value;
                OnPropertyChanged(nameof(IsClickResend));
            }
        }

        public bool Isexpired
        {
            get
            {
                return isexpired;
            }
            set
            {
                isexpired = value;
                OnPropertyChanged(nameof(Isexpired));
            }
        }

        public bool IsShowText
        {
            get
            {
                return _isShowText;
            }
            set
            {
                _isShowText = value;
                OnPropertyChanged(nameof(IsShowText));
            }
        }

        public bool VisibleBackButton
        {
            get
            {
                return visibleBackButton;
            }
            set
            {
                // Skips the change notification when the value is unchanged, unlike the other
                // properties here, which notify on every set.
                if (visibleBackButton == value)
                    return;

                visibleBackButton = value;
                OnPropertyChanged(nameof(VisibleBackButton));
            }

        }

        public ICommand CommandSignInOTPBtnClicked { get; set; }
        public ICommand CommandResendOTPBtnClicked { get; set; }

        /// <summary>
        /// Subscribes to the SMS-received event before the commands are created, so a code that
        /// arrives any time after construction is split into the boxes. Both command handlers catch
        /// their own exceptions, so a failure is tracked instead of escaping the command.
        /// </summary>
        public SignInOTPpageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;

            ListenToSms.Subscribe<string>(this, Constants.Events.SmsRecieved, (code) =>
            {
                AutoFillOTP(code);
            });

            CommandSignInOTPBtnClicked = new Command(async () => await ExecuteCommandSignInOTPBtnClicked());
            CommandResendOTPBtnClicked = new Command(async () => await ResendOTPCode());

        }

        /// <summary>
        /// Verifies the typed code and completes sign-in. The boxes are joined in order:
        /// "4","8","2","1" gives "4821". An empty box adds nothing, so "4","8",null,"1" gives
        /// "481", which fails IsOTPValid and shows the empty-code message without sending a
        /// request.
        /// </summary>
        private async Task ExecuteCommandSignInOTPBtnClicked()
        {
            try
            {
                string _otp = $"{otp1}{otp2}{otp3}{otp4}";
                if (IsOTPValid(_otp))
                {
                    // The correlation id ties this code to the earlier login request; after a
                    // resend it is the id returned by that resend.
                    UserAttributesModel userAttributes = new UserAttributesModel()
                    {
                        phoneNumber = _loginResult.phoneNumber,
                        correlationId = _loginResult.correlationId,
                        otp = _otp
                    };

                    DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Clear);
                    LoginRequestModel loginRequestModel = new LoginRequestModel
                    {
                        action = Constants.OTP_SERVICE,
                        attributes = userAttributes,
                        deviceId = Constants.DEVICE_ID,
                        clientId = Constants.CLIENT_ID,
                        deviceType = Constants.DEVICE_TYPE
                    };

                    // Same call as ResendOTPCode; the two differ only in the action constant and
                    // the attributes they send.
                    HttpResponseMessage response = await ApiManager.SignInUser(loginRequestModel);
                    if (response.IsSuccessStatusCode)
                    {

                        OTPResponseModel _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<OTPResponseModel>(response);
                        // An HTTP success can still carry isSuccess false; that case hides the
                        // loading dialog and shows the server's error message.
                        if (_responseMessage.isSuccess)
                        {
                            // Signed in: the next start goes through the progress page, not onboarding.
                            Settings.isSignout = false;
                            DialogService.HideLoading();
                            // Stops the countdown so that later ticks can't switch the page to its
                            // expired state after verification has succeeded.
                            CountdownService.Stop();
                            Isexpired = false;
                            // Records the sign-in, so the next start goes through the progress page.
                            Settings.isSignout = false;
                            // New user: tokens and correlation id are stored, defaults are
                            // applied, both first-time flags are set, device info is sent, and
                            // then the create-account step is shown.
                            if (!_responseMessage.result.isExistingUser)
                            {
                                Settings.CurrentAccessToken = _responseMessage.result.accessToken;
                                Settings.CurrentOTPCorrelation = _responseMessage.result.correlationId;
                                Settings.currentRefreshToken = _responseMessage.result.refreshToken;

                                if (_responseMessage.result.userDefaults != null)
                                {
                                    if (_responseMessage.result.userDefaults.orderType != null)
                                    {
                                        // For "Delivery" the order type's objectId is stored as
                                        // the delivery address id; for "Pickup" it is stored as
                                        // the outlet id. The other id is cleared, so only one
                                        // applies. Any other name updates deliveryOptionFlag but
                                        // leaves both ids as they were.
                                        Settings.deliveryOptionFlag = _responseMessage.result.userDefaults.orderType.orderTypeName;

                                        if (Settings.deliveryOptionFlag == "Delivery")
                                        {
                                            Settings.outletIdFlag = "";
                                            Settings.deliveryAddressIdFlag = _responseMessage.result.userDefaults.orderType.objectId;
                                        }
                                        else if (Settings.deliveryOptionFlag == "Pickup")
                                        {
                                            Settings.outletIdFlag = _responseMessage.result.userDefaults.orderType.objectId;
                                            Settings.deliveryAddressIdFlag = "";
                                        }
                                    }
                                }


                                if (_responseMessage.result.userDefaults != null)
                                {
                                    // Without a currency in the defaults, the previously stored
                                    // DefaultCurrency is kept.
                                    if (_responseMessage.result.userDefaults.currency != null)
                                    {
                                        Settings.DefaultCurrency = _responseMessage.result.userDefaults.currency.displayValue;
                                    }
                                }


                                Settings.firstTimeFlag = true;
                                Settings.firstTimePopupFlag = true;
                                // Awaited before navigation. It catches its own errors, so a
                                // failed device report shows at most an alert and sign-in still
                                // continues.
                                await SendDeviceInfoAsyns();

                                // With integration customer info, the create-account page receives
                                // the whole response. Otherwise the progress page is given the
                                // create-account view model type as its target.
                                if (_responseMessage.result.integrationCustomerInfo != null)
                                {
                                    await NavigationService.NavigateToAsync<SignUpCreateAccountViewModel>(_responseMessage);
                                    await NavigationService.RemoveLastFromBackStackAsync();
                                }
                                else
                                {
                                    await NavigationService.NavigateToAsync<ProgressIndicatorPageViewModel>(typeof(SignUpCreateAccountViewModel));
                                    await NavigationService.RemoveLastFromBackStackAsync();
                                }
                            }
                            else
                            {
                                // Returning user: the same tokens are stored and the first-time
                                // popup is switched off, while firstTimeFlag is left unchanged.
                                Settings.CurrentAccessToken = _responseMessage.result.accessToken;
                                Settings.CurrentOTPCorrelation = _responseMessage.result.correlationId;
                                Settings.currentRefreshToken = _responseMessage.result.refreshToken;
                                Settings.firstTimePopupFlag = false;


                                // Here the device report is sent before the defaults are applied,
                                // the reverse of the new-user path.
                                await SendDeviceInfoAsyns();

                                if (_responseMessage.result.userDefaults != null)
                                {
                                    // For a returning user the order type is read only when a
                                    // delivery address exists and an order type is present.
                                    if (_responseMessage.result.isDeliveryAddressAdded && _responseMessage.result.userDefaults.orderType != null)
                                    {
                                        Settings.deliveryOptionFlag = _responseMessage.result.userDefaults.orderType.orderTypeName;
                                        if (Settings.deliveryOptionFlag == "Delivery" && _responseMessage.result.isDeliveryAddressAdded)
                                        {
                                            Settings.outletIdFlag = "";
                                            Settings.deliveryAddressIdFlag = _responseMessage.result.userDefaults.orderType.objectId;
                                        }
                                        else if (Settings.deliveryOptionFlag == "Pickup" && _responseMessage.result.isDeliveryAddressAdded)
                                        {
                                            Settings.outletIdFlag = _responseMessage.result.userDefaults.orderType.objectId;
                                            Settings.deliveryAddressIdFlag = "";
                                        }
                                    }

                                }

                                if (_responseMessage.result.userDefaults != null)
                                {
                                    if (_responseMessage.result.userDefaults.currency != null)
                                    {
                                        Settings.DefaultCurrency = _responseMessage.result.userDefaults.currency.displayValue;
                                    }
                                }

                                // With a delivery address already saved, the user goes home
                                // through the progress page. Without one, the user is sent to
                                // choose delivery or pickup first.
                                if (_responseMessage.result.isDeliveryAddressAdded)
                                {
                                    await NavigationService.NavigateToAsync<ProgressIndicatorPageViewModel>(typeof(HomaMaincategoryViewModel));
                                    await NavigationService.RemoveLastFromBackStackAsync();
                                }
                                else
                                {
                                    await NavigationService.NavigateToAsync<DeliveryPickupViewModel>();
                                    await NavigationService.RemoveLastFromBackStackAsync();
                                }
                                

                                
                            }
                        }
                        else
                        {
                            DialogService.HideLoading();
                            await DialogService.ShowAlertAsync(_responseMessage.Error.Message, "Message", "OK");
                        }
                    }
                    else
                    {
                        DialogService.HideLoading();
                        // Only a 400 response is read for a message; any other failing status just
                        // closes the loading dialog, with no alert.
                        if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            BaseApiResponseModel responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                            await DialogService.ShowAlertAsync(responseMessage.title, "Message", "OK");
                        }
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync(Constants.EMPTY_OTP_MESSAGE, "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception is tracked and the loading dialog is hidden; no alert is shown to
                // the user.
                TrackError(ex);
                DialogService.HideLoading();
            }

        }

        /// <summary>
        /// Receives the LoginResult passed by the previous page. With data present, it starts the
        /// countdown and locks the page: back button hidden, expiry flag set, expired text hidden.
        /// Null data skips all of this, so no countdown runs and resend never becomes available. A
        /// value of another type throws InvalidCastException, which is tracked and gives the same
        /// result.
        /// </summary>
        public override Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    _loginResult = (LoginResult)navigationData;

                    CountdownService.Start(CountDown);
                    VisibleBackButton = false;
                    Isexpired = true;
                    IsShowText = false;

                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            return base.Initialize(navigationData);
        }

        /// <summary>
        /// Callback handed to CountdownService.Start. Each call takes one second off the timer;
        /// starting from 2:00, 120 calls reach 0:00, and the next call stops the service and
        /// switches to the expired state, allowing resend and showing the text and the back button.
        /// The zero check reads the field, while the decrement goes through Timer so the view is
        /// notified.
        /// </summary>
        private void CountDown()
        {
            if (timer.TotalSeconds == 0)
            {
                CountdownService.Stop();
                Isexpired = false;
                IsShowText = true;
                IsClickResend = true;
                VisibleBackButton = true;
            }
            else
                Timer = timer.Subtract(new TimeSpan(0, 0, 0, 1));
        }

        /// <summary>
        /// Copies the first four characters of the received code into the boxes, so "4821" sets 4,
        /// 8, 2 and 1. Extra characters are ignored, and digits are only checked later by
        /// IsOTPValid on submit. A null code, or one shorter than four characters, throws; the
        /// exception is tracked and rethrown to the SMS event callback, and any boxes already
        /// filled keep their values.
        /// </summary>
        private void AutoFillOTP(string _code)
        {
            try
            {
                otp1 = _code[0].ToString();
                otp2 = _code[1].ToString();
                otp3 = _code[2].ToString();
                otp4 = _code[3].ToString();
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw;
            }
        }

        /// <summary>
        /// Requests a new code by sending the login action again, with the mobile number and
        /// country id and a blank correlation id and code. Acts only after the countdown has
        /// expired. On success it restarts the two-minute countdown, locks resend and back again,
        /// and stores the new correlation id, which the next verification sends.
        /// </summary>
        private async Task ResendOTPCode()
        {
            if (IsClickResend)
            {
                try
                {
                    UserAttributesModel userAttributes = new UserAttributesModel()
                    {
                        phoneNumber = _loginResult.mobileNo,
                        correlationId = "",
                        countryId = _loginResult.countryId,
                        otp = ""
                    };

                    DialogService.ShowLoading(Constants.DIALOG_SERVICE_OTP_RESEND, MaskType.Clear);
                    LoginRequestModel loginRequestModel = new LoginRequestModel
                    {
                        action = Constants.LOGIN_SERVICE,
                        attributes = userAttributes,
                        deviceId = Constants.DEVICE_ID,
                        clientId = Constants.CLIENT_ID,
                        deviceType = Constants.DEVICE_TYPE
                    };

                    HttpResponseMessage response = await ApiManager.SignInUser(loginRequestModel);
                    if (response.IsSuccessStatusCode)
                    {

                        LoginResponseModel _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<LoginResponseModel>(response);
                        if (_responseMessage.isSuccess)
                        {
                            DialogService.HideLoading();
                            // The field is reset first because CountDown reads it; assigning Timer
                            // afterwards raises the change notification for the view.
                            timer = new TimeSpan(0, 0, 2, 0);
                            Timer = timer;
                            CountdownService.Start(CountDown);
                            Isexpired = true;
                            IsShowText = false;
                            IsClickResend = false;
                            VisibleBackButton = false;
                            _loginResult.correlationId = _responseMessage.result.correlationId;
                        }
                        else
                        {
                            DialogService.HideLoading();
                            await DialogService.ShowAlertAsync(_responseMessage.Error.Message, "Message", "OK");
                        }

                    }
                    else
                    {
                        DialogService.HideLoading();
                        if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            BaseApiResponseModel responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                            if (responseMessage.status == 901)
                            {
                                await DialogService.ShowAlertAsync(responseMessage.title, "Message", "OK");
                            }
                            else if (responseMessage.status == 902)
                            {
                                await DialogService.ShowAlertAsync(responseMessage.title, "Message", "OK");
                            }
                            else
                            {
                                await DialogService.ShowAlertAsync(responseMessage.title, "Message", "OK");
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    TrackError(ex);
                    DialogService.HideLoading();
                }
            }
        }

        /// <summary>
        /// Reports the device to the server as active, with the app version and the runtime
        /// platform. When no IDeviceService is registered, the device id is sent as an empty
        /// string. Errors don't propagate: a failed result or a 400 shows an alert, other statuses
        /// are silent, and exceptions are tracked.
        /// </summary>
        public async Task SendDeviceInfoAsyns()
        {
            try
            {
                var deviceService = DependencyService.Get<IDeviceService>();
                string deviceId = "";
                if (deviceService != null)
                {
                    deviceId = deviceService.GetIdentifier();
                }
                attributeObj attributeObj = new attributeObj()
                {
                    isActive = true,
                    ApplicationVersion = AppInfo.Version.ToString()
                };

                DeviceDataRequest deviceInfoRequest = new DeviceDataRequest
                {
                    action = Constants.DEVICE_UPDATE,
                    attributes = attributeObj,
                    clientId = Constants.CLIENT_ID,
                    deviceId = deviceId,
                    deviceType = Device.RuntimePlatform
                };

                HttpResponseMessage response = await ApiManager.Device(deviceInfoRequest);
                if (response.IsSuccessStatusCode)
                {
                    DeviceDataResponse responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<DeviceDataResponse>(response);
                    if (!responseMessage.isSuccess)
                    {
                        await DialogService.ShowAlertAsync(responseMessage.Error.Message, "Message", "OK");
                    }

                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        BaseApiResponseModel responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                        await DialogService.ShowAlertAsync(responseMessage.title, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                DialogService.HideLoading();
            }
        }

        // Check whether valid otp or not...  
        public bool IsOTPValid(string input)
        {
            try
            {
                // Accepts exactly four characters 0 to 9, so "482" and "48a1" are rejected. The
                // caller always passes a non-null string, because interpolation turns empty boxes
                // into empty text.
                string MatchEmailPattern = "^[0-9]{4}$";
                return System.Text.RegularExpressions.Regex.Match(input, MatchEmailPattern,
                                System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw;
            }
        }
    }
}
