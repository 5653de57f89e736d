/*
 * Backs a yes/no popup showing a phone number: each of the two commands stores a boolean answer in
 * ReturnValue and then closes the topmost popup with animation.
 */
using System;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.SignInPopups
{
    class PhoneNumberConfirmationPopupViewModel : BaseViewModel
    {
        public string PhoneNumber
        {
            get => phoneNumber;
            set
            {
                // Equal values raise no change notification, so bound views don't refresh
                // needlessly.
                if (phoneNumber == value)
                    return;
                phoneNumber = value;
                OnPropertyChanged(nameof(PhoneNumber));
            }
        }
        private string phoneNumber = string.Empty;

        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }

        /// <summary>
        /// Null until a command runs, then a boxed bool.
        /// </summary>
        public object ReturnValue;


        public PhoneNumberConfirmationPopupViewModel()
        {
            ICommandRepeatYes = new Command(PerformYesCommand);
            ICommandRepeatNo = new Command(PerformNoCommand);
        }


        private async void PerformNoCommand(object obj)
        {
            ReturnValue = false;
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void PerformYesCommand(object obj)
        {
            // Set before popping, so the answer is already stored when the popup closes.
            ReturnValue = true;
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
