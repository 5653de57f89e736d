/*
 * Runs the phone-number step of sign-up. It keeps the entered number and a country image and code,
 * which default to Sri Lanka and +94. The next button validates only the length of the number. If
 * the length is accepted, it navigates to the OTP view model. Changing the number hides any error
 * shown by an earlier validation, so the message only appears again after the next press.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.SignUp.Model;
using NorteZa.UserModule.OTP.ViewModel;
using Newtonsoft.Json;
using Xamarin.Forms;
using NorteZa.Utills;
using NorteZa.Helpers.Settings;

namespace NorteZa.UserModule.SignUp.ViewModel
{
    public class SignUpPhonenumViewModel : BaseViewModel
    {
        #region Properties
        private string _mobileNoEntryValues = string.Empty;
        private string _countryImage = string.Empty;
        private string _countryCode = string.Empty;

        public string MobileNoEntryValues
        {
            get => _mobileNoEntryValues;
            set
            {
                // Clearing the error only when the value really changes means that setting the
                // same text again leaves a visible error in place.
                if (_mobileNoEntryValues != value)
                {
                    _mobileNoEntryValues = value;
                    OnPropertyChanged(nameof(MobileNoEntryValues));
                    IsmobileNoEntryErrorMessageVisible = false;
                }
            }
        }
        private bool _ismobileNoEntryErrorMessageVisible;

        public bool IsmobileNoEntryErrorMessageVisible
        {
            get => _ismobileNoEntryErrorMessageVisible;
            set
            {
                _ismobileNoEntryErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsmobileNoEntryErrorMessageVisible));
            }
        }
        /// <summary>
        /// These titles are plain auto-properties with no change notification, so changing them
        /// after binding does not update the page.
        /// </summary>
        public string SinUppageTitle { get; set; } = "Sign Up";
        public string SigUpButnTitle { get; set; } = "NEXT";
        public string CountryImage
        {
            get
            {
                return _countryImage;
            }
            set
            {
                _countryImage = value;
                OnPropertyChanged(nameof(CountryImage));
            }
        }
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                _countryCode = value;
                OnPropertyChanged(nameof(CountryCode));
            }
        }
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        #endregion

        #region Commands
        public ICommand CommandSignUpBtnClicked { get; set; }
        public ICommand CommandSelectCountryTapped { get; set; }

        #endregion

        public SignUpPhonenumViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            this.CommandSignUpBtnClicked = new Command(async obj => await ExecuteCommandSignUpBtnClicked(obj));//Page Navigation
            // Defaults applied at construction; CountryImage is an image file name and CountryCode
            // is a dialing prefix shown with the number.
            CountryImage = "srilanka.png";
            CountryCode = "+94";
        }
        #region Command
        private async Task ExecuteCommandSignUpBtnClicked(object sender)//Signup Phone no page Navigation
        {
            try
            {

                // Navigation runs only when validation passes; the entered number is not passed to
                // NavigateToAsync here.
                if (ValidateFields())
                {
                    await this.NavigationService.NavigateToAsync<SignUpOTPpageViewModel>();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

        }

        #region Methods
        private bool ValidateFields()
        {
            try
            {
                bool isValidField = true;

                //PhoneNumber Validations
                if (!string.IsNullOrEmpty(MobileNoEntryValues))
                {
                    // Only the length is checked, not the characters: a 10-character or
                    // 12-character entry passes, while 11 or 9 characters set the error flag.
                    if (MobileNoEntryValues.Length == 10 || MobileNoEntryValues.Length == 12)
                    {
                        IsmobileNoEntryErrorMessageVisible = false;
                    }
                    else
                    {
                        IsmobileNoEntryErrorMessageVisible = true;
                    }
                }
                else
                {
                    IsmobileNoEntryErrorMessageVisible = true;
                }

                // The return value is taken from the error flag itself, so a false result always
                // matches a visible error message.
                if (IsmobileNoEntryErrorMessageVisible)
                {
                    isValidField = false;
                }

                return isValidField;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }
        #endregion
        #endregion
    }
}
