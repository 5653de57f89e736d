/*
 * Drives the OTP step. Six one-character fields are joined into OtpCode, and Verify is enabled
 * only when that code has six characters. Initialize sends the first redeem request. Each send
 * makes a fresh transaction reference, raises the SMS count and, if the server accepts it,
 * restarts a two-minute countdown through CountdownService. Verify sends the typed code with the
 * latest reference; on success it stops the countdown, puts the points and reference on the card
 * payment model and opens SelectCardPaymentViewModel. Confirm therefore depends on a send having
 * set trxReferance first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.NexusModule.NexusRedemption.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRedemption.ViewModel
{
    /// <summary>
    /// One-time password step of a Nexus points redemption (navigation data: RedemptionData). The
    /// redeem request sends the code by SMS; the confirm request checks it, and the card payment
    /// page then opens with the redeemed points.
    /// </summary>
    public class NexusOTPViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Null when the navigation data was another type; then no SMS is sent and ExecuteVerify
        /// returns at its guard.
        /// </summary>
        private RedemptionData redemptionData;
        /// <summary>
        /// Replaced on every send, so the confirm request always carries the reference of the
        /// latest send.
        /// </summary>
        private string trxReferance;
        /// <summary>
        /// Sent with each redeem request; the first send carries 1 and a resend carries 2.
        /// </summary>
        private int smsRequestCount;
        /// <summary>
        /// Blocks a second verify while one is in flight; the finally block clears it so a failed
        /// attempt can be retried.
        /// </summary>
        private bool wasPressedVerify;
        private TimeSpan timer = new TimeSpan(0, 0, 2, 0);

        private string _otp1, _otp2, _otp3, _otp4, _otp5, _otp6;
        /// <summary>
        /// Each setter also raises IsVerifyActive, so the Verify button follows the typing.
        /// </summary>
        public string otp1 { get { return _otp1; } set { _otp1 = value; OtpChanged(nameof(otp1)); } }
        public string otp2 { get { return _otp2; } set { _otp2 = value; OtpChanged(nameof(otp2)); } }
        public string otp3 { get { return _otp3; } set { _otp3 = value; OtpChanged(nameof(otp3)); } }
        public string otp4 { get { return _otp4; } set { _otp4 = value; OtpChanged(nameof(otp4)); } }
        public string otp5 { get { return _otp5; } set { _otp5 = value; OtpChanged(nameof(otp5)); } }
        public string otp6 { get { return _otp6; } set { _otp6 = value; OtpChanged(nameof(otp6)); } }

        public string OtpCode
        {
            // Null fields interpolate as empty, e.g. "1", "2" and four nulls give "12".
            get { return $"{otp1}{otp2}{otp3}{otp4}{otp5}{otp6}"; }
        }

        public bool IsVerifyActive
        {
            // Counts characters, not fields, so the code is complete once the six fields together
            // hold six characters.
            get { return OtpCode.Length == 6; }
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

        private bool _isexpired;
        /// <summary>
        /// True while the countdown runs (the time remaining is shown).
        /// </summary>
        public bool Isexpired
        {
            get { return _isexpired; }
            set
            {
                _isexpired = value;
                OnPropertyChanged(nameof(Isexpired));
            }
        }

        private bool _isShowText;
        /// <summary>
        /// True once the countdown ended (the resend text is shown).
        /// </summary>
        public bool IsShowText
        {
            get { return _isShowText; }
            set
            {
                _isShowText = value;
                OnPropertyChanged(nameof(IsShowText));
            }
        }

        public ICommand CommandSignInOTPBtnClicked { get; set; }
        public ICommand CommandResendOTPBtnClicked { get; set; }

        public NexusOTPViewModel(IApiResponseDeserializer apiResponseDeserializer)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            CommandSignInOTPBtnClicked = new Command(async () => await ExecuteVerify());
            CommandResendOTPBtnClicked = new Command(async () => await SendOtp());
        }

        public override async Task Initialize(object navigationData)
        {
            redemptionData = navigationData as RedemptionData;
            if (redemptionData != null)
            {
                await SendOtp();
            }
        }

        private void OtpChanged(string name)
        {
            OnPropertyChanged(name);
            OnPropertyChanged(nameof(IsVerifyActive));
        }

        /// <summary>
        /// Sends the redeem request, which makes the server text a code, and restarts the countdown.
        /// </summary>
        private async Task SendOtp()
        {
            try
            {
                // The count goes up before the request, so sends that fail are counted too.
                smsRequestCount++;
                trxReferance = Guid.NewGuid().ToString("N");
                // trxDateTime uses the device's local time in the given pattern.
                var request = new NexusRedeemRequest
                {
                    trxReferance = trxReferance,
                    trxDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    trxAmount = redemptionData.trxAmount,
                    trxSourceIP = Settings.IPAddress,
                    custMobileNo = redemptionData.custMobileNo,
                    userID = redemptionData.CustomerId,
                    custNexusCardNo = "",
                    TrxPointsRedeemed = redemptionData.TrxPointsRedeemed,
                    SmsRequestCount = smsRequestCount
                };
                // Loading is hidden right after the call so any alert appears without the overlay;
                // the catch hides it too, in case the call throws first.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var response = await ApiManager.NexusRedeemRequest(request);
                DialogService.HideLoading();
                // A null response and a non-success status both fall through to the generic
                // message.
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<NexusRedeemResponce>(response);
                    if (result?.isSuccess == true)
                    {
                        // The countdown restarts only when the server accepts the request; a
                        // failed resend leaves the earlier countdown as it was.
                        StartCountdown();
                        return;
                    }
                    // The message is null when the reply could not be read or carries no error.
                    await DialogService.ShowAlertAsync(result?.error?.message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    return;
                }
                await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        private void StartCountdown()
        {
            // Stopped first so a resend begins from a stopped service before the two minutes start
            // again.
            CountdownService.Stop();
            Timer = new TimeSpan(0, 0, 2, 0);
            Isexpired = true;
            IsShowText = false;
            CountdownService.Start(CountDown);
        }

        /// <summary>
        /// Each call removes one second; from 2:00 it takes 120 calls to reach zero, and the next
        /// call stops the service and switches to the resend text.
        /// </summary>
        private void CountDown()
        {
            if (timer.TotalSeconds <= 0)
            {
                CountdownService.Stop();
                Isexpired = false;
                IsShowText = true;
            }
            else
            {
                Timer = timer.Subtract(new TimeSpan(0, 0, 0, 1));
            }
        }

        /// <summary>
        /// Sends the typed code with the redeem confirm request; on success the card payment page
        /// opens with the points as the Nexus part of the payment.
        /// </summary>
        private async Task ExecuteVerify()
        {
            if (wasPressedVerify || !IsVerifyActive || redemptionData == null)
                return;
            // Set before the try; the finally block clears it on every path through the request.
            wasPressedVerify = true;
            try
            {
                var request = new NexusRedeemConfirmRequest
                {
                    trxReferance = trxReferance,
                    trxDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    trxAmount = redemptionData.trxAmount,
                    trxSourceIP = Settings.IPAddress,
                    custMobileNo = redemptionData.custMobileNo,
                    userID = redemptionData.CustomerId,
                    ApprovalCode = OtpCode,
                    custNexusCardNo = "",
                    TrxPointsRedeemed = redemptionData.TrxPointsRedeemed
                };
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var response = await ApiManager.NexusRedeemConfirm(request);
                DialogService.HideLoading();
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<NexusRedeemConfirmResponce>(response);
                    if (result?.isSuccess == true)
                    {
                        // Stopped before leaving the page so no more ticks arrive on this view
                        // model.
                        CountdownService.Stop();
                        var payment = redemptionData.CardPaymentModel;
                        // With no CardPaymentModel, the payment page is opened with null.
                        if (payment != null)
                        {
                            payment.IsNexusRedemOption = true;
                            payment.NexusAmount = redemptionData.TrxPointsRedeemed;
                            payment.TrxReferance = trxReferance;
                        }
                        await NavigationService.NavigateToAsync<SelectCardPaymentViewModel>(payment);
                        return;
                    }
                    await DialogService.ShowAlertAsync(result?.error?.message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    return;
                }
                await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                wasPressedVerify = false;
            }
        }

        /// <summary>
        /// Hardware back from the OTP page: stops the countdown and returns to the redemption page.
        /// </summary>
        public async Task BackClicked()
        {
            // Public so the page can call it on hardware back; the countdown stops before the page
            // pops.
            CountdownService.Stop();
            await NavigationService.PopAsync(true);
        }
    }
}
