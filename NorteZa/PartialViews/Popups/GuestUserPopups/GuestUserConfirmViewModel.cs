/*
 * Backs a login prompt popup with yes and no commands that each dismiss the top popup; only yes
 * then runs the constructor's callback. Title and Description start with default text that callers
 * may replace.
 */
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.GuestUserPopups
{
    public class GuestUserConfirmViewModel : BaseViewModel
    {
        Action SuccessCallback;
        #region Commands and its properties
        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }
        public string Title { get; set; } = "Login to Continue";
        public string Description { get; set; } = $"Please login to allow this feature.";
        #endregion
        public GuestUserConfirmViewModel(Action successCalback)
        {
            ICommandRepeatYes = new Command(PerformYesCommand);
            ICommandRepeatNo = new Command(PerformNoCommand);

            SuccessCallback = successCalback;
        }

        /// <summary>
        /// Declining closes the popup without calling the callback, so the caller gets no signal.
        /// </summary>
        private async void PerformNoCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void PerformYesCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // Runs only after the pop completes; a null callback is skipped.
            SuccessCallback?.Invoke();
        }
    }
}
