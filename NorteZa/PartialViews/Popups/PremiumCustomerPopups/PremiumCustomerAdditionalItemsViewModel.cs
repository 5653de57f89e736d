/*
 * Backs a popup where the user types extra items to add. The yes command closes the popup, then
 * passes the typed text and the isNexus flag to the callback given at construction. The no command
 * only closes the popup. Typing any non-empty text hides the error message, and
 * ValidateContactTabValues is what sets it for empty text.
 */
using System;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.PremiumCustomerPopups
{
    public class PremiumCustomerAdditionalItemsViewModel : BaseViewModel
    {
        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }
        public string PlaceholderValues { get; set; } = "e.g:- Rentenor Detergent Powder 1Kg X 2";

        private string saveNameEntryValues = "";
        public string SaveNameEntryValues
        {
            get { return saveNameEntryValues; }
            set
            {
                saveNameEntryValues = value;
                // Only clears the error flag; an empty value leaves it as it was, since showing it
                // is ValidateContactTabValues' job.
                if (!string.IsNullOrEmpty(value))
                    IsErrorMessageVisible = false;

                OnPropertyChanged(nameof(SaveNameEntryValues));
            }
        }

        private bool isErrorMessageVisible;
        public bool IsErrorMessageVisible
        {
            get { return isErrorMessageVisible; }
            set
            {
                isErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsErrorMessageVisible));
            }
        }

        /// <summary>
        /// Gets the entered text and isNexus; if null, the yes command just closes the popup.
        /// </summary>
        private Action<string, bool> SuccessCallback;
        public bool isNexus { get; set; }
        public PremiumCustomerAdditionalItemsViewModel(Action<string, bool> successCallback, bool _isNexus)
        {
            ICommandRepeatYes = new Command(async () => await PerformYesCommandAsync());
            ICommandRepeatNo = new Command(PerformNoCommand);
            SuccessCallback = successCallback;
            isNexus = _isNexus;
        }

        private async void PerformNoCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Blocks a second tap from starting another pop and callback while the first is still
        /// awaiting PopAsync.
        /// </summary>
        private bool wasPressed = false;
        private async System.Threading.Tasks.Task PerformYesCommandAsync()
        {
            if (wasPressed) return;
            wasPressed = true;

            try
            {
                await PopupNavigation.Instance.PopAsync();
                // Runs only after the popup has closed; any exception from PopAsync or this
                // callback is caught and ignored.
                SuccessCallback?.Invoke(SaveNameEntryValues, isNexus);
            }
            catch (Exception)
            {

            }
            finally
            {
                // Reset in finally so the command works again after a failed attempt too.
                wasPressed = false;
            }
        }

        /// <summary>
        /// Returns true only for non-empty text and shows the error otherwise; for example an empty
        /// entry sets IsErrorMessageVisible to true and returns false.
        /// </summary>
        private bool ValidateContactTabValues()
        {
            try
            {
                bool isSuccess = true;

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
                    isSuccess = true;
                }
                else
                {
                    isSuccess = false;
                }

                return isSuccess;
            }
            catch (Exception ex)
            {
                // Logs the error, then rethrows it to the caller.
                TrackError(ex, null);
                throw;
            }
        }
    }
}
