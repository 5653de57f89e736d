using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.PartialViews.Popups.SignUpPopups;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.LiquorPopups
{
    /// <summary>
    /// Asks the shopper's birthday before liquor is sold. Confirm checks the age (at least
    /// MinimumAge) and the terms, closes the popup and calls back with the result and the item
    /// the popup was opened for; Cancel calls back with false. "Do not show again" stores the
    /// answer (Settings.ageVarificationFlag) with the birthday.
    /// </summary>
    public class LiquorAgeVerificationViewModel : BaseViewModel
    {
        public const int MinimumAge = 21;

        private readonly Action<bool, ReferenceDataResult> successCallback;
        private readonly ReferenceDataResult item;
        private string _contactBirthdayEntryValues;
        private DateTime _selectedDate = DateTime.Today.AddYears(-MinimumAge);
        private bool _isErrorMessageVisible;
        private bool _isAgreeTermsError;
        private string _errorText;
        private bool doNotShowAgain;

        public LiquorAgeVerificationViewModel(Action<bool, ReferenceDataResult> callback, ReferenceDataResult obj)
        {
            successCallback = callback;
            item = obj;
            ClickConfirmCommand = new Command(async () => await ExecuteConfirm());
            ClickCancelCommand = new Command(async () => await ExecuteCancel());
            DoNotShowCheckedChangedCommand = new Command<object>(value => doNotShowAgain = value is bool b && b);
            ICommand_Terms_of_ServicesTapped = new Command(async () => await ExecuteTermsTapped());
            if (!string.IsNullOrEmpty(Settings.BirthdayDetail))
            {
                ContactBirthdayEntryValues = Settings.BirthdayDetail;
            }
        }

        #region Properties

        public ICommand ClickConfirmCommand { get; set; }
        public ICommand ClickCancelCommand { get; set; }
        public ICommand DoNotShowCheckedChangedCommand { get; set; }
        public ICommand ICommand_Terms_of_ServicesTapped { get; set; }

        /// <summary>
        /// Set when the terms box is ticked; the page may bind it two-way.
        /// </summary>
        public bool IsAgreeTermsAndConditions { get; set; } = true;

        public DateTime PropertyMaximumDate => DateTime.Today;

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set { _selectedDate = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The birthday as shown, "dd-MM-yyyy".
        /// </summary>
        public string ContactBirthdayEntryValues
        {
            get { return _contactBirthdayEntryValues; }
            set { _contactBirthdayEntryValues = value; OnPropertyChanged(); IsErrorMessageVisible = false; }
        }

        public bool IsErrorMessageVisible
        {
            get { return _isErrorMessageVisible; }
            set { _isErrorMessageVisible = value; OnPropertyChanged(); }
        }

        public bool IsAgreeTermsAndConditionsErrorMessageVisible
        {
            get { return _isAgreeTermsError; }
            set { _isAgreeTermsError = value; OnPropertyChanged(); }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; OnPropertyChanged(); }
        }

        #endregion

        /// <summary>
        /// Age in whole years on the given day.
        /// </summary>
        public static int AgeOn(DateTime birthday, DateTime today)
        {
            int age = today.Year - birthday.Year;
            if (birthday.Date > today.AddYears(-age))
            {
                age--;
            }
            return age;
        }

        private async Task ExecuteConfirm()
        {
            try
            {
                if (!DateTime.TryParseExact(ContactBirthdayEntryValues, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthday))
                {
                    ErrorText = "Please enter your birthday.";
                    IsErrorMessageVisible = true;
                    return;
                }
                IsAgreeTermsAndConditionsErrorMessageVisible = !IsAgreeTermsAndConditions;
                if (!IsAgreeTermsAndConditions)
                {
                    return;
                }
                bool verified = AgeOn(birthday, DateTime.Today) >= MinimumAge;
                if (!verified)
                {
                    ErrorText = "You must be " + MinimumAge + " or older to buy liquor.";
                    IsErrorMessageVisible = true;
                }
                if (doNotShowAgain)
                {
                    Settings.ageVarificationFlag = verified;
                    Settings.BirthdayDetail = ContactBirthdayEntryValues;
                }
                await PopupNavigation.Instance.PopAsync(true);
                successCallback?.Invoke(verified, item);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task ExecuteCancel()
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
                successCallback?.Invoke(false, item);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task ExecuteTermsTapped()
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new TermsofServiceAndPrivacyPolicy(Settings.TermsAndConditionsWebViewUrl));
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }
}
