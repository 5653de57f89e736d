/*
 * Backs the sign-up one-time-code page. The verify command moves on to the account-creation view
 * model, and a second command is bound to resending the code. The string properties give the page
 * its fixed texts.
 */
using System;
using System.Windows.Input;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Helpers.DIBaseViewModel;
using Xamarin.Forms;
using NorteZa.UserModule.SignUp.ViewModel;
using System.Threading.Tasks;

namespace NorteZa.UserModule.OTP.ViewModel
{
    public class SignUpOTPpageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once from the constructor argument. It is protected, so derived view models can
        /// reach it.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        #region COMMANDS

        public ICommand CommandSignUpOTPBtnClicked { get; set; }
        public ICommand CommandResendOTPBtnClicked { get; set; }

        #endregion

        #region CONSTRUCTOR

        public SignUpOTPpageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;

            // Command takes an Action<object>, so this async lambda runs as async void. The
            // try/catch in the handler keeps navigation failures from escaping it.
            CommandSignUpOTPBtnClicked = new Command(async (object obj) => await ExecuteCommandSignUpOTPBtnClicked(obj));
            CommandResendOTPBtnClicked = new Command(()=> ResendOTPCode());
        }

        #endregion

        #region METHODS

        #region SHOW ACCOUNT PAGE

        private async Task ExecuteCommandSignUpOTPBtnClicked(Object sender)
        {
            try
            {
                // Navigation is requested by view model type rather than by page.
                await NavigationService.NavigateToAsync<SignUpCreateAccountViewModel>();
            }
            catch (Exception ex)
            {
                // The exception is reported and not rethrown, so a failed navigation leaves the
                // user on this page.
                TrackError(ex, null);
            }
        }

        #endregion

        #region RESEND OTP

        private void ResendOTPCode()
        {

        }

        #endregion

        #endregion

        #region PROPERTIES

        /// <summary>
        /// These are initial values only.
        /// </summary>
        public string SinUpOTPpageButnTitle { get; set; } = "VERIFY";
        public string SignUpOTPLblOne { get; set; } = "Welcome to Nexus";
        public string SignUpOTPLblTwo { get; set; } = "Please verify the OTP sent to you via SMS";
        public string SignUpOTPdontLbl { get; set; } = "Didn't receive ?";
        public string SignUpOTPResendLbl { get; set; } = " Resend";
        #endregion
    }
}
