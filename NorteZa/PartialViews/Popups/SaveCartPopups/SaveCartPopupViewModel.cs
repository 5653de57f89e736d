/*
 * Collects a name in a popup and, when it is non-empty, closes the popup and passes the name to
 * the callback given at construction. Cancelling closes the popup without calling the callback.
 * Text entered into the bound name property clears the error flag, and a failed validation sets it
 * again. A flag guards against overlapping confirms.
 */
namespace NorteZa.PartialViews.Popups.SaveCartPopups
{
    #region USING DIRECTIVIES

    using NorteZa.Helpers.DIBaseViewModel;
    using Rg.Plugins.Popup.Services;
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    #endregion USING DIRECTIVIES

    public class SaveCartPopupViewModel : BaseViewModel
    {
        #region ATTRIBUTES

        /// <summary>
        /// Invoked only after validation passes and the popup has been popped.
        /// </summary>
        private Action<string> SuccessCallback;

        private string saveNameEntryValues;
        private bool isErrorMessageVisible;

        /// <summary>
        /// While a confirm is awaiting, further taps return at once; the finally block resets it so
        /// a failure does not lock the button.
        /// </summary>
        private bool wasPressed;

        #endregion ATTRIBUTES

        #region PROPERTIES

        public string SaveNameEntryValues
        {
            get => saveNameEntryValues;
            set
            {
                saveNameEntryValues = value;
                // Typing clears the error as soon as text is non-empty; emptying the text does not
                // show it again, since only validation sets it true.
                if (!string.IsNullOrEmpty(value))
                {
                    IsErrorMessageVisible = false;
                }
                OnPropertyChanged(nameof(SaveNameEntryValues));
            }
        }

        public bool IsErrorMessageVisible
        {
            get => isErrorMessageVisible;
            set
            {
                isErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsErrorMessageVisible));
            }
        }

        #endregion PROPERTIES

        #region ICOMMANDS

        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }

        #endregion ICOMMANDS

        #region METHODS

        public SaveCartPopupViewModel(Action<string> successCallback)
        {
            ICommandRepeatYes = new Command(async () => await PerformYesCommandAsync());
            ICommandRepeatNo = new Command(PerformNoCommand);

            SuccessCallback = successCallback;
        }

        private async void PerformNoCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async Task PerformYesCommandAsync()
        {
            if (wasPressed)
                return;
            wasPressed = true;
            try
            {
                if (ValidateContactTabValues())
                {
                    // The popup is removed before the callback runs; if PopAsync throws, the
                    // callback is skipped.
                    await PopupNavigation.Instance.PopAsync(true);
                    SuccessCallback?.Invoke(SaveNameEntryValues);
                }
            }
            catch (Exception)
            {
                // Exceptions from popping, validation or the callback end here without being
                // reported.
                return;
            }
            finally
            {
                wasPressed = false;
            }
        }

        #endregion METHODS

        #region VALIDATIONS

        private bool ValidateContactTabValues()
        {
            try
            {
                bool isValid = true;

                // Valid means non-null and non-empty: "" shows the error and returns false, while
                // "  " passes.
                if (!string.IsNullOrEmpty(SaveNameEntryValues))
                {
                    IsErrorMessageVisible = false;
                }
                else
                {
                    IsErrorMessageVisible = true;
                }

                if (!IsErrorMessageVisible)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }

                return isValid;
            }
            catch (Exception ex)
            {
                // Logged, then rethrown to the caller.
                TrackError(ex, null);
                throw ex;
            }
        }

        #endregion VALIDATIONS
    }
}
