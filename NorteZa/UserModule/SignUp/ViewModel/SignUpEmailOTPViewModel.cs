/*
 * Runs the email one-time-code step of sign-up. Initialize takes the verification response passed
 * in on navigation, stores the email and its correlation id, and hands CountDown to
 * CountdownService, which counts Timer down from two minutes. When Timer reaches zero the page
 * switches to its expired state and enables resend. The verify command joins the four digit
 * fields, checks them, and posts a validate request. On success it stops the countdown, pops the
 * page and broadcasts the response through MessagingCenter. The resend command posts a send
 * request, restarts the two-minute countdown and replaces the stored email correlation id.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.SignUp.Model;
using NorteZa.Utills;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Net;
using System.Text.RegularExpressions;

namespace NorteZa.UserModule.SignUp.ViewModel
{
    public class SignUpEmailOTPViewModel : BaseViewModel
    {
        private string _otp1;
        private string _otp2;
        private string _otp3;
        private string _otp4;
        /// <summary>
        /// Gates the resend command; it starts false, only CountDown sets it true (when Timer
        /// reaches zero), and a successful resend sets it back to false.
        /// </summary>
        private bool isClickResend;
        /// <summary>
        /// True while a countdown is running (set in Initialize and after a resend); false after a
        /// successful verify or when Timer reaches zero.
        /// </summary>
        private bool isexpired;
        /// <summary>
        /// Replaced in Initialize by the response object passed in on navigation; this default
        /// instance is used only until then.
        /// </summary>
        private VerifyEmailResponseModel navData = new VerifyEmailResponseModel();
        /// <summary>
        /// Backing value for Timer; a full countdown is 2 minutes, and a successful resend resets
        /// it to that again.
        /// </summary>
        private TimeSpan timer = new TimeSpan(0, 2, 0);
        private bool _isShowText;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private string _email;


        public SignUpEmailOTPViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            this.CommandSignInOTPBtnClicked = new Command(async obj => await ExecuteCommandSignInOTPBtnClicked(obj));//Page Navigation
            this.CommandResendOTPBtnClicked = new Command(async obj => await ExecuteCommandResendOTPBtnClicked(obj));

        }

        public ICommand CommandSignInOTPBtnClicked { get; set; }
        public ICommand CommandResendOTPBtnClicked { get; set; }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // A null argument skips all setup, so no countdown starts and Email stays unset.
                if (navigationData != null)
                {
                    CountdownService.Start(CountDown);
                    Isexpired = true;
                    IsShowText = false;
                    navData = (VerifyEmailResponseModel)navigationData;
                    // If the response has no result, the null-conditional leaves Email and
                    // EmailCoorelationId null instead of throwing.
                    Email = navData.result?.email;
                    EmailCoorelationId = navData?.result?.emailCorrelationId;

                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// The four digit fields raise no change notification; they are only read when the verify
        /// command runs.
        /// </summary>
        public string otp1
        {
            get { return _otp1; }
            set { _otp1 = value; }
        }

        public string otp2

        {
            get { return _otp2; }
            set { _otp2 = value; }
        }
        public string otp3
        {
            get { return _otp3; }
            set { _otp3 = value; }
        }
        public string otp4
        {
            get { return _otp4; }
            set { _otp4 = value; }
        }

        /// <summary>
        /// Raising the change here is what refreshes any bound countdown display, so CountDown and
        /// the resend path write through this setter rather than only the field.
        /// </summary>
        public TimeSpan Timer
        {
            get
            {
                return this.timer;
            }
            set
            {
                this.timer = value;
                OnPropertyChanged(nameof(this.Timer));
            }
        }

        public bool IsClickResend
        {
            get
            {
                return this.isClickResend;
            }
            set
            {
                this.isClickResend = value;
                OnPropertyChanged(nameof(this.IsClickResend));
            }
        }
        public bool Isexpired
        {
            get
            {
                return this.isexpired;
            }
            set
            {
                this.isexpired = value;
                OnPropertyChanged(nameof(this.Isexpired));
            }
        }
        public bool IsShowText
        {
            get
            {
                return this._isShowText;
            }
            set
            {
                this._isShowText = value;
                OnPropertyChanged(nameof(this.IsShowText));
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged(nameof(this.Email));
            }
        }
        /// <summary>
        /// Sent with each verify request; it comes from the navigation data first and is replaced
        /// by the id returned from each successful resend.
        /// </summary>
        public string EmailCoorelationId
        {
            get;
            set;
        }

        #region Command
        private async Task ExecuteCommandSignInOTPBtnClicked(object sender)
        {
            try
            {
                // String concatenation turns null parts into empty text, so the result is never
                // null; for example "1", "2", null and "4" give "124", which fails the four-digit
                // check.
                var actualOtp = otp1 + otp2 + otp3 + otp4;
                if (this.IsOTPValid(actualOtp))
                {
                    DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Black);
                    var model = new VerifyEmailAttributes();
                    model.email = Email;
                    // This correlation id is read from shared settings, not from navData, so it
                    // must already be stored there when this page verifies.
                    model.correlationId = Settings.CurrentOTPCorrelation;
                    model.emailCorrelationId = EmailCoorelationId;
                    model.otp = actualOtp;
                    var req = new VerifyEmailRequestModel();
                    req.action = Constants.ACTION_VERIFY_EMAIL_VALIDATE_OTP;
                    req.attributes = model;
                    req.clientId = Constants.CLIENT_ID;
                    req.deviceId = Constants.DEVICE_ID;
                    req.deviceType = Constants.DEVICE_TYPE;
                    var serializedRequest = JsonConvert.SerializeObject(req);
                    var response = await this.ApiManager.VerifyEmail(req);
                    // Success needs two checks: an HTTP success status and then isSuccess in the
                    // deserialized body.
                    if (response.IsSuccessStatusCode)
                    {
                        var _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<VerifyEmailResponseModel>(response);
                        if (_responseMessage.isSuccess)
                        {
                            DialogService.HideLoading();
                            // Stopping the countdown before popping keeps CountDown from changing
                            // Timer and the flags after the page has gone.
                            CountdownService.Stop();
                            Isexpired = false;
                            await App.Current.MainPage.Navigation.PopAsync();
                            DialogService.ShowToast("Successfully verified!", 5000);
                            // MessagingCenter matches on sender type, message and argument type,
                            // so this success message (with a VerifyEmailResponseModel) and the
                            // failure message below (with a bool) reach different subscriptions
                            // despite sharing one message key.
                            MessagingCenter.Send<SignUpEmailOTPViewModel, VerifyEmailResponseModel>(this, Constants.EMAIL_OTP_VERIFICATION, _responseMessage);
                            MessagingCenter.Unsubscribe<SignUpEmailOTPViewModel>(this, Constants.EMAIL_OTP_VERIFICATION);
                        }
                        else
                        {
                            DialogService.HideLoading();
                            MessagingCenter.Send<SignUpEmailOTPViewModel, bool>(this, Constants.EMAIL_OTP_VERIFICATION, false);
                            await DialogService.ShowAlertAsync(_responseMessage.Error.Message, "Message", "OK");
                        }

                    }
                    else
                    {
                        DialogService.HideLoading();
                        // Only a 400 response gets an alert, and only when its status is not 901
                        // or 902; any other failing status just hides the loader.
                        if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            var _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                            if (_responseMessage.status != 901 && _responseMessage.status != 902)
                            {
                                await DialogService.ShowAlertAsync(_responseMessage.title, "Message", "OK");
                            }
                        }

                    }
                }
                else
                {
                    // Any input other than exactly four digits lands here, including letters or
                    // fewer than four filled boxes, not only empty fields.
                    await DialogService.ShowAlertAsync(Constants.EMPTY_OTP_MESSAGE, "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                // The loader is hidden here as well, because an exception can skip the HideLoading
                // calls in the branches above.
                TrackError(ex);
                DialogService.HideLoading();
            }
        }


        /// <summary>
        /// Does nothing until IsClickResend is true, which means until the countdown has run out at
        /// least once.
        /// </summary>
        private async Task ExecuteCommandResendOTPBtnClicked(object obj)
        {
            if (this.IsClickResend)
            {
                DialogService.ShowLoading(Constants.NEW_OTP_RESEND, MaskType.Black);
                try
                {

                    var model = new VerifyEmailAttributes();
                    model.email = Email;
                    model.correlationId = Settings.CurrentOTPCorrelation;
                    // The send request carries empty emailCorrelationId and otp values; the
                    // server's reply supplies the new correlation id.
                    model.emailCorrelationId = "";
                    model.otp = "";
                    var req = new VerifyEmailRequestModel();
                    req.action = Constants.ACTION_VERIFY_EMAIL_SEND_OTP;
                    req.attributes = model;
                    req.clientId = Constants.CLIENT_ID;
                    req.deviceId = Constants.DEVICE_ID;
                    req.deviceType = Constants.DEVICE_TYPE;
                    var serializedRequest = JsonConvert.SerializeObject(req);
                    var response = await this.ApiManager.VerifyEmail(req);
                    if (response.IsSuccessStatusCode)
                    {
                        var _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<VerifyEmailResponseModel>(response);
                        if (_responseMessage.isSuccess)
                        {
                            DialogService.HideLoading();
                            // Resetting the field and then assigning Timer makes the display show
                            // 2:00 at once, before the restarted countdown first ticks.
                            timer = new TimeSpan(0, 2, 0);
                            Timer = timer;
                            CountdownService.Start(CountDown);
                            Isexpired = true;
                            IsShowText = false;
                            IsClickResend = false;
                            // Later verify requests use this new id, so a code from before the
                            // resend is sent with the newer correlation id.
                            EmailCoorelationId = _responseMessage.result.emailCorrelationId;
                            DialogService.ShowToast(Constants.RESENT_SUCCESS, 5000);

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
                            var _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<BaseApiResponseModel>(response);
                            if (_responseMessage.status != 901 && _responseMessage.status != 902)
                            {
                                await DialogService.ShowAlertAsync(_responseMessage.title, "Message", "OK");
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    TrackError(ex);
                }
                finally
                {
                    // Runs on every path, so the loader is hidden even if an exception or alert
                    // path skipped the explicit calls.
                    DialogService.HideLoading();
                }
            }
        }

        
        #endregion

        #region Methods

        /// <summary>
        /// Accepts exactly four characters from 0 to 9 with nothing else, so "0123" passes and
        /// "123" or "12345" fail; IgnoreCase has no effect on a digit-only pattern.
        /// </summary>
        public bool IsOTPValid(string input)
        {
            try
            {
                string pattern = "^[0-9]{4}$";
                return Regex.Match(input, pattern, RegexOptions.IgnoreCase).Success;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Each call takes one second off Timer. Starting from 2:00, the 120th call reaches zero
        /// and the next call takes the expiry branch. The exact comparison with 0.0 works because
        /// Timer only ever changes by whole seconds from a whole number of minutes.
        /// </summary>
        private void CountDown()
        {
            if (this.timer.TotalSeconds == 0.0)
            {
                this.CountdownService.Stop();
                this.Isexpired = false;
                this.IsShowText = true;
                this.IsClickResend = true;
            }
            else
            {
                Timer = this.timer.Subtract(new TimeSpan(0, 0, 0, 1));
            }
        }
        #endregion


    }
}
