/*
 * Backs a fulfillment banner popup whose close command dismisses the top popup and then reports
 * true to the callback given at construction.
 */
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.FulfillmentPopups
{
    public class FulfillmentBannerViewModel : BaseViewModel
    {

        #region Commands and its properties

        public ICommand CloseCommand { get; set; }
        #endregion

        Action<bool> SuccessCallback;

        public FulfillmentBannerViewModel(Action<bool> _successCallback)
        {
            CloseCommand = new Command(PerformYesCommand);
          
            SuccessCallback = _successCallback;
         
        }

        private async void PerformYesCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // The pop is awaited first, so the caller's callback runs after the banner has closed;
            // a null callback is skipped.
            SuccessCallback?.Invoke(true);
        }
    }
}
