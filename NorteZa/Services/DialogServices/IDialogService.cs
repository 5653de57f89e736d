/*
 * Dialog contract using the Acr.UserDialogs MaskType. Toasts and loading indicators return void,
 * while alerts, confirms and action choices return tasks for the caller to await.
 */
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorteZa.Services.DialogServices
{
    public interface IDialogService
    {
        Task ShowAlertAsync(string message, string title, string buttonLabel);
        void ShowToast(string message, int duration = 5000);
        void ShowToastTopPosition(string message, int duration = 5000);
        void ShowLoading(string message, MaskType maskType = MaskType.Black);
        void HideLoading();
        Task<bool> ShowConfirmAsync(string message, string title, string okLabel, string cancelLabel);
        Task<string> SelectActionAsync(string message, string title, IEnumerable<string> options);
        /// <summary>
        /// Same as the overload above but with a cancel label added; the chosen option comes back
        /// as a string.
        /// </summary>
        Task<string> SelectActionAsync(string message, string title, string cancelLabel, IEnumerable<string> options);
        void ShowLoading();
    }
}
