/*
 * Confirming reads the birthday from the entry text when that text parses, and otherwise from the
 * date picker. It rejects today or a future date, and it requires the terms checkbox. It then
 * compares the birthday with LegalAge, saves the outcome, the birthday and a timestamp in
 * Settings, closes the popup and calls back with the outcome and the category it was given. Cancel
 * closes the popup and calls back with false. Opening the terms closes the popup and shows the
 * liquor terms web page without calling back.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.DonationCardPage.Model;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.LiquorPopups
{
    /// <summary>
    /// Age check before liquor is shown or sold. The customer enters a birthday and accepts the
    /// terms; confirm closes the popup and calls back with true when the customer is of legal
    /// age (the result is kept in Settings for the day), cancel calls back with false.
    /// </summary>
    public class LiquorAgeVerificationViewModel : BaseViewModel
    {
        /// <summary>
        /// Minimum age, in years, to buy liquor.
        /// </summary>
        public const int LegalAge = 21;

        /// <summary>
        /// Receives whether the customer is of age, together with the category passed to the
        /// constructor, unchanged.
        /// </summary>
        private readonly Action<bool, ReferenceDataResult> successCallback;
        private readonly ReferenceDataResult category;
        /// <summary>
        /// Defaults to today, which ExecuteConfirm rejects, so a real birthday must be picked or
        /// typed.
        /// </summary>
        private DateTime selectedDate = DateTime.Today;
        private string contactBirthdayEntryValues;
        private string errorText;
        private bool isErrorMessageVisible;
        private bool isAgreeTermsAndConditionsErrorMessageVisible;
        /// <summary>
        /// Changed only by DoNotShowCheckedChangedCommand and starts as false, so the terms must be
        /// ticked on each new popup.
        /// </summary>
        private bool isTermsAccepted;

        /// <summary>
        /// Keeps the picker from offering future dates.
        /// </summary>
        public DateTime PropertyMaximumDate => DateTime.Today;

        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        /// <summary>
        /// The birthday as shown in the entry ("dd-MM-yyyy").
        /// </summary>
        public string ContactBirthdayEntryValues
        {
            get { return contactBirthdayEntryValues; }
            set
            {
                contactBirthdayEntryValues = value;
                OnPropertyChanged(nameof(ContactBirthdayEntryValues));
            }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                OnPropertyChanged(nameof(ErrorText));
            }
        }

        public bool IsErrorMessageVisible
        {
            get { return isErrorMessageVisible; }
            set
            {
                isErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsErrorMessageVisible));
            }
        }

        public bool IsAgreeTermsAndConditionsErrorMessageVisible
        {
            get { return isAgreeTermsAndConditionsErrorMessageVisible; }
            set
            {
                isAgreeTermsAndConditionsErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsAgreeTermsAndConditionsErrorMessageVisible));
            }
        }

        public ICommand ClickConfirmCommand { get; set; }
        public ICommand ClickCancelCommand { get; set; }
        public ICommand DoNotShowCheckedChangedCommand { get; set; }
        public ICommand ICommand_Terms_of_ServicesTapped { get; set; }

        public LiquorAgeVerificationViewModel(Action<bool, ReferenceDataResult> SuccessCallback, ReferenceDataResult obj)
        {
            successCallback = SuccessCallback;
            category = obj;
            ClickConfirmCommand = new Command(async () => await ExecuteConfirm());
            ClickCancelCommand = new Command(async () => await ExecuteCancel());
            // The command parameter is typed as object; anything other than a boxed true counts as
            // unchecked.
            DoNotShowCheckedChangedCommand = new Command<object>((isChecked) => ExecuteTermsChecked(isChecked));
            ICommand_Terms_of_ServicesTapped = new Command(async () => await ExecuteTermsOfServices());
        }

        private void ExecuteTermsChecked(object isChecked)
        {
            isTermsAccepted = isChecked is bool b && b;
            if (isTermsAccepted)
            {
                // Ticking hides the terms error at once; unticking leaves the error hidden until
                // the next confirm.
                IsAgreeTermsAndConditionsErrorMessageVisible = false;
            }
        }

        private async Task ExecuteConfirm()
        {
            DateTime birthday;
            // The typed text wins when it parses as two-digit day, month and four-digit year
            // separated by hyphens; empty text or any other layout falls back to SelectedDate.
            if (string.IsNullOrEmpty(ContactBirthdayEntryValues)
                || !DateTime.TryParseExact(ContactBirthdayEntryValues, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
            {
                birthday = SelectedDate;
            }
            // Clears the previous error so that only the outcome of this attempt is shown.
            IsErrorMessageVisible = false;
            // A birthday that is today or in the future is treated as not entered.
            if (birthday.Date >= DateTime.Today)
            {
                ErrorText = "Please enter your birthday.";
                IsErrorMessageVisible = true;
                return;
            }
            // The terms are checked only after the birthday is valid, so only one kind of error
            // appears per attempt.
            if (!isTermsAccepted)
            {
                IsAgreeTermsAndConditionsErrorMessageVisible = true;
                return;
            }

            // A customer whose 21st birthday is today passes, and one day short fails. For a 29
            // February birthday, AddYears lands on 28 February in a non-leap year.
            bool isVerified = birthday.Date.AddYears(LegalAge) <= DateTime.Today;
            if (!isVerified)
            {
                // An underage customer still gets the Settings values stored and the popup closed;
                // only the callback value differs.
                ErrorText = "You must be " + LegalAge + " years or older to buy liquor.";
                IsErrorMessageVisible = true;
            }
            // Stored for both outcomes, so a failed check is remembered as well as a passed one.
            Settings.ageVarificationFlag = isVerified;
            // Stored month-first with slashes, which is a different layout from the day-first
            // entry text.
            Settings.BirthdayDetail = birthday.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // The local time of the check, with minutes, stored beside the birthday.
            Settings.createDayDetail = DateTime.Now.ToString("MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);

            // The popup is closed before the callback runs, so the caller acts once the popup is
            // gone.
            await ClosePopup();
            successCallback?.Invoke(isVerified, category);
        }

        private async Task ExecuteCancel()
        {
            await ClosePopup();
            successCallback?.Invoke(false, category);
        }

        private async Task ExecuteTermsOfServices()
        {
            // The callback is not invoked on this path, so the caller receives no answer when the
            // customer opens the terms.
            await ClosePopup();
            await NavigationService.NavigateToAsync<ConditionWebPageViewModel>(new TandCNavData() { url = Settings.TermsAndConditionsWebViewUrl + "/liquor" });
        }

        private static async Task ClosePopup()
        {
            // Pops only when a popup is on the stack, so a second close after the popup is already
            // gone does nothing.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
    }
}
