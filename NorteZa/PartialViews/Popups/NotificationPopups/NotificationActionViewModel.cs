/*
 * Backs a popup with two actions on one notification. Each command closes the topmost popup with
 * animation, then passes a string code and the notification given at construction to the caller's
 * callback. If the callback is null, the popup still closes.
 */
using System;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.NotificationPopups
{
    public class NotificationActionViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives "DELETE" or "VIEWED" with the stored notification, and is called only after the
        /// popup has been popped.
        /// </summary>
        private Action<string, HomeModule.HomePage.Model.NotificationDataResult> SuccessCallback;
        private HomeModule.HomePage.Model.NotificationDataResult ReferenceDataObj;
        public ICommand ClickMarkasReadCommand { get; set; }
        public ICommand ClickDeleteCommand { get; set; }
        public NotificationActionViewModel(Action<string, HomeModule.HomePage.Model.NotificationDataResult> successCalback, HomeModule.HomePage.Model.NotificationDataResult obj)
        {
            ReferenceDataObj = obj;
            SuccessCallback = successCalback;
            ClickMarkasReadCommand = new Command(async () =>
            {
                await MarkasReadFunc();
            }
            );
            ClickDeleteCommand = new Command(async () =>
            {
                await DeleteFunc();
            }
            );
        }

        async System.Threading.Tasks.Task DeleteFunc()
        {
            // Awaiting the pop first means the callback runs once the popup is gone.
            await PopupNavigation.Instance.PopAsync(true);
            SuccessCallback?.Invoke("DELETE", ReferenceDataObj);
        }
        async System.Threading.Tasks.Task MarkasReadFunc()
        {
            await PopupNavigation.Instance.PopAsync(true);
            SuccessCallback?.Invoke("VIEWED", ReferenceDataObj);
        }
    }
}
