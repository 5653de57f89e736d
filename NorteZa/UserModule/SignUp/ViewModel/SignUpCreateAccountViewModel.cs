/*
 * Collects the new account's details after the phone code and creates the account.
 * PreInitializeParameters fills the form from customer details carried in the OTP response. An
 * optional e-mail address is checked with a code: ExecuteVerifyEmail asks for the code and opens
 * the code page, which sends its reply back over MessagingCenter to OnEmailVerified.
 * OnEmailVerified records the verified address and its correlation id, and editing Email
 * afterwards clears the verified state unless the text matches again. ExecuteSignUp validates the
 * form and sends a code first if the address is unverified; otherwise it creates the account,
 * stores the full name, unsubscribes and moves on to the thank-you page.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.PartialViews.Popups.SignUpPopups;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.OTP.Model;
using NorteZa.UserModule.SignUp.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.UserModule.SignUp.ViewModel
{
    /// <summary>
    /// Last sign-up step, after the phone code: title, names, an optional e-mail address (checked
    /// with a code sent to it) and the terms. Sign up creates the account and shows the thank-you
    /// page.
    /// </summary>
    public class SignUpCreateAccountViewModel : BaseViewModel
    {
        /// <summary>
        /// Action of the create account call.
        /// </summary>
        public const string ACTION_CREATE_ACCOUNT = "createAccount";

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private string _entryTitle;
        private string _firstName;
        private string _lastName;
        private string _email;
        private bool _isTermsAccepted;
        private bool _isPromotionsAccepted;
        private bool _isEntryTitleError;
        private bool _isFirstNameError;
        private bool _isLastNameError;
        private bool _isEmailError;
        private bool _isTermsError;
        /// <summary>
        /// True only while the typed address equals the one last confirmed through the code page.
        /// </summary>
        private bool _isEmailVerified;
        /// <summary>
        /// Address confirmed by the last code check; null until one arrives.
        /// </summary>
        private string verifiedEmail;
        /// <summary>
        /// Sent with the account only when an e-mail address is present; "" until a code is
        /// confirmed.
        /// </summary>
        private string emailCorrelationId = "";
        /// <summary>
        /// Re-entry flag for ExecuteSignUp, set before any await and cleared in finally.
        /// </summary>
        private bool wasPressed;

        public SignUpCreateAccountViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CommandSignUpBtnClicked = new Command(async () => await ExecuteSignUp());
            CommandVerifyEmailClicked = new Command(async () => await ExecuteVerifyEmail());
            CommandTermsTapped = new Command(async () => await ExecuteTermsTapped());
            // Tied to this instance and removed only after a successful sign up, so earlier
            // failures keep listening for code replies.
            MessagingCenter.Subscribe<SignUpEmailOTPViewModel, VerifyEmailResponseModel>(this, Constants.EMAIL_OTP_VERIFICATION, (sender, response) => OnEmailVerified(response));
        }

        #region Properties

        public ICommand CommandSignUpBtnClicked { get; set; }
        public ICommand CommandVerifyEmailClicked { get; set; }
        public ICommand CommandTermsTapped { get; set; }

        public string EntryTitle
        {
            get { return _entryTitle; }
            set { _entryTitle = value; OnPropertyChanged(); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; OnPropertyChanged(); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Changing the address drops an earlier verification.
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged();
                IsEmailVerified = !string.IsNullOrEmpty(value) && value == verifiedEmail;
            }
        }

        public bool IsTermsAccepted
        {
            get { return _isTermsAccepted; }
            set { _isTermsAccepted = value; OnPropertyChanged(); }
        }

        public bool IsPromotionsAccepted
        {
            get { return _isPromotionsAccepted; }
            set { _isPromotionsAccepted = value; OnPropertyChanged(); }
        }

        public bool IsEntryTitleError
        {
            get { return _isEntryTitleError; }
            set { _isEntryTitleError = value; OnPropertyChanged(); }
        }

        public bool IsFirstNameError
        {
            get { return _isFirstNameError; }
            set { _isFirstNameError = value; OnPropertyChanged(); }
        }

        public bool IsLastNameError
        {
            get { return _isLastNameError; }
            set { _isLastNameError = value; OnPropertyChanged(); }
        }

        public bool IsEmailError
        {
            get { return _isEmailError; }
            set { _isEmailError = value; OnPropertyChanged(); }
        }

        public bool IsTermsError
        {
            get { return _isTermsError; }
            set { _isTermsError = value; OnPropertyChanged(); }
        }

        public bool IsEmailVerified
        {
            get { return _isEmailVerified; }
            set { _isEmailVerified = value; OnPropertyChanged(); }
        }

        #endregion

        /// <summary>
        /// The phone code step may hand over the OTP response; customer details the shop already
        /// holds (integrationCustomerInfo) fill the form.
        /// </summary>
        public override Task PreInitializeParameters(object navigationData)
        {
            // The "as" cast leaves the form empty for null or any other kind of navigation data.
            var info = (navigationData as OTPResponseModel)?.result?.integrationCustomerInfo;
            if (info != null)
            {
                EntryTitle = info.titleId;
                FirstName = info.firstName;
                LastName = info.lastName;
                // verifiedEmail is still null here, so a prefilled address counts as unverified
                // and still needs a code.
                Email = info.email;
            }
            return Task.CompletedTask;
        }

        public bool ValidateFields()
        {
            // The title is never flagged: the flag is always cleared and is left out of the
            // result.
            IsEntryTitleError = false;
            IsFirstNameError = string.IsNullOrWhiteSpace(FirstName);
            IsLastNameError = string.IsNullOrWhiteSpace(LastName);
            // An empty address passes; only a typed address must match the pattern.
            IsEmailError = !string.IsNullOrWhiteSpace(Email) && !Regex.IsMatch(Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
            // Sign up is blocked until the terms box is ticked.
            IsTermsError = !IsTermsAccepted;
            return !(IsFirstNameError || IsLastNameError || IsEmailError || IsTermsError);
        }

        /// <summary>
        /// Sends a code to the e-mail address and opens the code page; the answer comes back
        /// through MessagingCenter (OnEmailVerified).
        /// </summary>
        private async Task ExecuteVerifyEmail()
        {
            try
            {
                // Stricter than ValidateFields: an empty address also counts as an error when
                // asking for a code.
                if (string.IsNullOrWhiteSpace(Email) || !Regex.IsMatch(Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                {
                    IsEmailError = true;
                    return;
                }
                IsEmailError = false;
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var req = new VerifyEmailRequestModel
                {
                    action = Constants.ACTION_VERIFY_EMAIL_SEND_OTP,
                    attributes = new VerifyEmailAttributes
                    {
                        email = Email.Trim(),
                        correlationId = Settings.CurrentOTPCorrelation,
                        emailCorrelationId = "",
                        otp = ""
                    },
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var response = await ApiManager.VerifyEmail(req);
                // Hidden before the status is checked, so it closes on every path that returns
                // normally.
                DialogService.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<VerifyEmailResponseModel>(response);
                    if (result.isSuccess)
                    {
                        // The whole reply, including the emailCorrelationId, goes to the code page
                        // as navigation data.
                        await NavigationService.NavigateToAsync<SignUpEmailOTPViewModel>(result);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result.Error?.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        public void OnEmailVerified(VerifyEmailResponseModel response)
        {
            verifiedEmail = response?.result?.email ?? Email;
            // A missing id becomes "", so the create call never sends null.
            emailCorrelationId = response?.result?.emailCorrelationId ?? "";
            IsEmailVerified = !string.IsNullOrEmpty(Email) && Email.Trim() == verifiedEmail;
        }

        private async Task ExecuteTermsTapped()
        {
            try
            {
                // Opens the terms popup with the URL held in Settings.
                await PopupNavigation.Instance.PushAsync(new TermsofServiceAndPrivacyPolicy(Settings.TermsAndConditionsWebViewUrl));
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// An e-mail address must be verified before the account is created; without one the
        /// account is created with names only.
        /// </summary>
        private async Task ExecuteSignUp()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // Returning inside try still runs finally, so the flag resets and the shopper can
                // correct the fields and retry.
                if (!ValidateFields())
                {
                    return;
                }
                // A typed but unverified address sends a code and opens the code page instead of
                // creating the account; sign up must be pressed again after the code is confirmed.
                if (!string.IsNullOrWhiteSpace(Email) && !IsEmailVerified)
                {
                    await ExecuteVerifyEmail();
                    return;
                }
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var request = new SignUpRequestModel
                {
                    action = ACTION_CREATE_ACCOUNT,
                    attributes = new SignUpAttributes
                    {
                        titleId = EntryTitle ?? "",
                        firstName = FirstName.Trim(),
                        lastName = LastName.Trim(),
                        email = Email?.Trim() ?? "",
                        emailCorrelationId = string.IsNullOrWhiteSpace(Email) ? "" : emailCorrelationId,
                        isTermsAccepted = IsTermsAccepted,
                        isPromotionsAccepted = IsPromotionsAccepted
                    },
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var response = await ApiManager.CreateAccount(request);
                DialogService.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    // The create reply is read as the shared base reply, which has only success
                    // and error.
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<BaseParentResponseModel>(response);
                    if (result.IsSuccess)
                    {
                        // Stored for the greeting, from the same trimmed names that were sent.
                        Settings.UsersFullName = FirstName.Trim() + " " + LastName.Trim();
                        // Stops code-page messages reaching this form once the account exists.
                        MessagingCenter.Unsubscribe<SignUpEmailOTPViewModel, VerifyEmailResponseModel>(this, Constants.EMAIL_OTP_VERIFICATION);
                        await NavigationService.NavigateToAsync<SignUpThankyouViewModel>();
                        // After the thank-you page is pushed, the previous back-stack entry is
                        // dropped so going back does not reach the finished form.
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result.Error?.Message, "Message", "OK");
                    }
                }
                else
                {
                    // Non-success HTTP status: the form stays so the shopper can try again.
                    await DialogService.ShowAlertAsync("The account could not be created. Please try again.", "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions thrown before the loader was hidden above.
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                wasPressed = false;
            }
        }
    }
}
