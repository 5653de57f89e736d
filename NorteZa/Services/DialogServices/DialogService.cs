using Acr.UserDialogs;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorteZa.Services.DialogServices
{
    /// <summary>
    /// IDialogService over Acr.UserDialogs' UserDialogs.Instance, read on every call so a test
    /// may swap the instance.
    /// </summary>
    public class DialogService : IDialogService
    {
        static IUserDialogs Dialogs => UserDialogs.Instance;

        public Task ShowAlertAsync(string message, string title, string buttonLabel)
        {
            return Dialogs.AlertAsync(message, title, buttonLabel);
        }

        public void ShowToast(string message, int duration = 5000)
        {
            Toast(message, duration, ToastPosition.Bottom);
        }

        public void ShowToastTopPosition(string message, int duration = 5000)
        {
            Toast(message, duration, ToastPosition.Top);
        }

        public void ShowLoading(string message, MaskType maskType)
        {
            Dialogs.ShowLoading(message, maskType);
        }

        /// <summary>
        /// The app's usual loading mask and text.
        /// </summary>
        public void ShowLoading()
        {
            Dialogs.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
        }

        public void HideLoading()
        {
            Dialogs.HideLoading();
        }

        public Task<bool> ShowConfirmAsync(string message, string title, string okLabel, string cancelLabel)
        {
            return Dialogs.ConfirmAsync(message, title, okLabel, cancelLabel);
        }

        public Task<string> SelectActionAsync(string message, string title, IEnumerable<string> options)
        {
            return SelectActionAsync(message, title, null, options);
        }

        /// <summary>
        /// An action sheet has one heading: the title, or the message when there is no title.
        /// Returns the chosen option, or the cancel label when the sheet is cancelled.
        /// </summary>
        public Task<string> SelectActionAsync(string message, string title, string cancelLabel, IEnumerable<string> options)
        {
            var heading = string.IsNullOrEmpty(title) ? message : title;
            return Dialogs.ActionSheetAsync(heading, cancelLabel, null, null, (options ?? Enumerable.Empty<string>()).ToArray());
        }

        static void Toast(string message, int duration, ToastPosition position)
        {
            Dialogs.Toast(new ToastConfig(message)
            {
                Duration = TimeSpan.FromMilliseconds(Math.Max(0, duration)),
                Position = position
            });
        }
    }
}
