/*
 * Backs a profile-update confirmation popup by exposing two bindable commands. The Yes command
 * closes the topmost popup and then runs the action given at construction. The No command only
 * closes the popup. That action is the only state kept between calls.
 */
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.UpdateProfile
{
    public class UpdateProfileConfirmViewModel : BaseViewModel
    {
        //=================================================
        // Private Members
        //=================================================
        #region "Private Members"

        private Action SuccessCallback;

        #endregion

        //=================================================
        // Public Properties & Commands
        //=================================================
        #region "Public Properties"

        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }
        /// <summary>
        /// Default texts shown unless a caller assigns other values after construction.
        /// </summary>
        public string Title { get; set; } = "Profile Update";
        public string Description { get; set; } = "Your profile will be updated with the latest changes.";

        #endregion

        //=================================================
        // Constructor
        //=================================================
        #region "Constructor"
        public UpdateProfileConfirmViewModel(Action successCalback)
        {
            ICommandRepeatYes = new Command(PerformYesCommand);
            ICommandRepeatNo = new Command(PerformNoCommand);

            // May be null, in which case the Yes command only closes the popup.
            SuccessCallback = successCalback;
        }

        #endregion

        //=================================================
        // Button Commands
        //=================================================
        #region "Button Commands"

        private async void PerformNoCommand(object obj)
        {
            // Closes whatever popup is on top of the popup stack, with animation, and does nothing
            // else.
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void PerformYesCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // Runs only after the pop has been awaited, so the action runs once the popup is
            // already closed.
            SuccessCallback?.Invoke();
        }
        #endregion

    }
}
