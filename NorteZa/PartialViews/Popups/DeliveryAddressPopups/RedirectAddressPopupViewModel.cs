/*
 * Backs a yes/no popup: each command stores the choice in ReturnValue as a boxed bool, then pops
 * the topmost popup.
 */
using System;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.DeliveryAddressPopups
{
    class RedirectAddressPopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null until one of the two commands runs, so null means no choice was made.
        /// </summary>
        public object ReturnValue;
        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }

        public RedirectAddressPopupViewModel()
        {
            ICommandRepeatYes = new Command(PerformYesCommand);
            ICommandRepeatNo = new Command(PerformNoCommand);
        }

        private async void PerformNoCommand(object obj)
        {
            ReturnValue = false;
            await PopupNavigation.Instance.PopAsync();
        }  
        
        private async void PerformYesCommand(object obj)
        {
            // Set before PopAsync so the answer is already in place when the popup closes.
            ReturnValue = true;
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
