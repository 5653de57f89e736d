/*
 * Backs a yes/no confirmation popup for repeating an order: either answer closes the topmost
 * popup, and only Yes then runs the callback given at construction.
 */
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.OrderPopups
{
    public class RepeatOrderConfirmViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once by the constructor; may be null, in which case Yes only closes the popup.
        /// </summary>
        private Action SuccessCallback;

        #region Commands
        public System.Windows.Input.ICommand ICommandRepeatYes { get; set; }
        public System.Windows.Input.ICommand ICommandRepeatNo { get; set; }
        #endregion

        #region Properties
        public string Title { get; set; } = "Repeat Order";
        public string Description { get; set; } = "Are you sure you want to Repeat this order?";
        #endregion

        #region Constructor
        public RepeatOrderConfirmViewModel(Action successCalback)
        {
            //Init Commands
            ICommandRepeatYes = new Command(PerformYesCommand);
            ICommandRepeatNo = new Command(PerformNoCommand);
            SuccessCallback = successCalback;
        }
        #endregion

        #region Commands Methods
        private async void PerformNoCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private async void PerformYesCommand(object obj)
        {
            // The pop is awaited before the callback runs, so the callback acts after the
            // confirmation is dismissed.
            await PopupNavigation.Instance.PopAsync();
            SuccessCallback?.Invoke();
        }

        #endregion
    }
}
