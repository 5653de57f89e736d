/*
 * Loads the shopper's profile into bindable fields and saves edits back to the server through the
 * same profile call, with a different action. Initialize waits for the view call, which fills the
 * fields and moves the birthday picker when the stored date parses. Proceed validates the fields
 * and pushes a confirmation popup. The popup's callback runs UpdateProfileAsync on the main
 * thread, which sends the trimmed fields along with the titleId kept from loading. On success it
 * updates the stored full name and pops the page; the wasPressed flag stops a second save while
 * one is running.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.PartialViews.Popups.UpdateProfile;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Profile.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.UserModule.Profile.ViewModel
{
    /// <summary>
    /// Shows the shopper's profile (viewProfile) and saves changes (updateProfile) after the
    /// UpdateProfileConfirmPopup is answered with yes. The phone number is shown, not edited.
    /// </summary>
    public class ProfileUpdatePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Action of the profile call that saves the edited fields.
        /// </summary>
        public const string PROFILE_UPDATE = "updateProfile";

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Not shown or edited on this page: it is taken from the loaded profile and sent back
        /// unchanged, so it stays "" if loading failed or the server gave null.
        /// </summary>
        private string titleId = "";
        private string _firstName;
        private string _lastName;
        private string _email;
        private string _phoneNumber;
        private string _contactNumber;
        private string _birthday;
        private bool _isFirstNameError;
        private bool _isLastNameError;
        private bool _isEmailError;
        private bool _isContactNoError;
        /// <summary>
        /// The picker starts eighteen years back from today and keeps that date until a stored
        /// birthday parses.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today.AddYears(-18);
        /// <summary>
        /// Re-entry flag for UpdateProfileAsync. It is set before the first await, so a second call
        /// made while a save is pending returns at once. It is cleared in finally.
        /// </summary>
        private bool wasPressed;

        public ProfileUpdatePageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            ICommandProceed = new Command(async () => await ExecuteProceed());
            // Leaves the page without sending anything.
            ICommandCancel = new Command(async () => await NavigationService.PopAsync());
        }

        #region Properties

        public ICommand ICommandProceed { get; set; }
        public ICommand ICommandCancel { get; set; }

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

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged(); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; OnPropertyChanged(); }
        }

        public string ContactNumber
        {
            get { return _contactNumber; }
            set { _contactNumber = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Birthday as sent to the server, "yyyy-MM-dd" (the page's date picker writes it).
        /// </summary>
        public string Birthday
        {
            get { return _birthday; }
            set { _birthday = value; OnPropertyChanged(); }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set { _selectedDate = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Recomputed on every read, so it follows the current day.
        /// </summary>
        public DateTime PropertyMaximumDate => DateTime.Today;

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

        public bool IsContactNoError
        {
            get { return _isContactNoError; }
            set { _isContactNoError = value; OnPropertyChanged(); }
        }

        #endregion

        public override async Task Initialize(object navigationData)
        {
            // Awaited, so Initialize finishes only once loading has succeeded or failed.
            await LoadProfileAsync();
        }

        public async Task LoadProfileAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                // The view call uses the same request shape as the update, with empty attribute
                // values.
                var response = await ApiManager.Profile(NewRequest(Constants.PROFILE_VIEW, new ProfileAttributes { titleId = "", firstName = "", lastName = "", email = "" }));
                // Hidden before the status is checked, so the loader closes on success, on a
                // server error and on an HTTP failure alike.
                DialogService.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var data = await ApiResponseDeserializer.GetResponseDeserialized<ProfileResponseModel>(response);
                    // The "== true" test also covers a null reply. An HTTP failure, or a failure
                    // with no error object, shows nothing.
                    if (data?.isSuccess == true && data.result != null)
                    {
                        titleId = data.result.TitleId ?? "";
                        FirstName = data.result.FirstName;
                        LastName = data.result.LastName;
                        Email = data.result.Email;
                        PhoneNumber = data.result.PhoneNumber;
                        ContactNumber = data.result.ContactNumber;
                        Birthday = data.result.Birthday;
                        // Birthday keeps the raw string either way. Only an exact four-digit-year,
                        // month, day form moves the picker; a value with a time part or another
                        // order leaves it where it was.
                        if (DateTime.TryParseExact(Birthday, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        {
                            SelectedDate = date;
                        }
                    }
                    else if (data?.error != null)
                    {
                        await DialogService.ShowAlertAsync(data.error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions thrown before the loader was hidden above.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Every flag is recomputed on each call, so errors from an earlier attempt clear. Names
        /// are required, while e-mail and contact number may be empty and are only checked when
        /// present.
        /// </summary>
        public bool ValidateFields()
        {
            IsFirstNameError = string.IsNullOrWhiteSpace(FirstName);
            IsLastNameError = string.IsNullOrWhiteSpace(LastName);
            IsEmailError = !string.IsNullOrWhiteSpace(Email) && !Regex.IsMatch(Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
            // An optional "+" then 9 to 12 digits only. "0123456789" (10 digits) passes; "012 345
            // 6789" fails on the spaces, and 8 digits is too short.
            IsContactNoError = !string.IsNullOrWhiteSpace(ContactNumber) && !Regex.IsMatch(ContactNumber.Trim(), @"^\+?\d{9,12}$");
            return !(IsFirstNameError || IsLastNameError || IsEmailError || IsContactNoError);
        }

        private async Task ExecuteProceed()
        {
            try
            {
                if (ValidateFields())
                {
                    // Invalid input pushes nothing and leaves the error flags showing. The
                    // callback is not awaited here; it is marshalled to the main thread because
                    // the update changes bound properties and shows dialogs.
                    await PopupNavigation.Instance.PushAsync(new UpdateProfileConfirmPopup(() => Device.BeginInvokeOnMainThread(async () => await UpdateProfileAsync())));
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Sends the edited fields; on success the greeting name is updated and the page closes.
        /// </summary>
        public async Task UpdateProfileAsync()
        {
            // Returns at once while a save started earlier is still in progress.
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                // Names are trimmed (null stays null). E-mail and contact number are trimmed and
                // become "" when null. Birthday is sent as held, or "" when null.
                var attributes = new ProfileAttributes
                {
                    titleId = titleId,
                    firstName = FirstName?.Trim(),
                    lastName = LastName?.Trim(),
                    email = Email?.Trim() ?? "",
                    birthday = Birthday ?? "",
                    contactNumber = ContactNumber?.Trim() ?? ""
                };
                HttpResponseMessage response = await ApiManager.Profile(NewRequest(PROFILE_UPDATE, attributes));
                DialogService.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var data = await ApiResponseDeserializer.GetResponseDeserialized<ProfileResponseModel>(response);
                    if (data?.isSuccess == true)
                    {
                        // Built from the trimmed values that were actually sent.
                        Settings.UsersFullName = attributes.firstName + " " + attributes.lastName;
                        DialogService.ShowToast("Your profile has been updated.");
                        // The page closes only on success; on any failure it stays open with the
                        // edits intact.
                        await NavigationService.PopAsync();
                    }
                    else
                    {
                        // Shows the server's error message when the reply says the save did not
                        // succeed.
                        await DialogService.ShowAlertAsync(data?.error?.Message, "Message", "OK");
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync("The profile could not be updated. Please try again.", "Message", "OK");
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
                // Runs on every exit path, so a failed save can be retried.
                wasPressed = false;
            }
        }

        /// <summary>
        /// Shared by the view and update calls; only the action and attributes differ, and the
        /// client and device fields come from Constants.
        /// </summary>
        private static ProfileRequestModel NewRequest(string action, ProfileAttributes attributes)
        {
            return new ProfileRequestModel
            {
                action = action,
                attributes = attributes,
                clientId = Constants.CLIENT_ID,
                deviceId = Constants.DEVICE_ID,
                deviceType = Constants.DEVICE_TYPE
            };
        }
    }
}
