/*
 * Backs a popup that asks the user to confirm a membership step. Initialize takes the caller's
 * callback from the navigation data; confirming closes the popup and then calls it with true,
 * while cancelling only closes the popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.NexusModule.NexusRegistration.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationPopup
{
    public class NexusRegistrationMembershipConfirmationViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only in Initialize; while null, confirming just closes the popup.
        /// </summary>
        Func<bool, Task> confirmCallback;
        public ICommand ClickConfirmCommand { get; set; }
        public ICommand ClickCancelCommand { get; set; }

        public NexusRegistrationMembershipConfirmationViewModel()
        {
            ClickConfirmCommand = new Command(async () => await ButtonConfirmTapped());
            ClickCancelCommand = new Command(async () => await ButtonCancelTapped());
        }

        async Task ButtonConfirmTapped()
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
                // Runs only after the popup has been removed; if PopAsync throws, the callback is
                // skipped.
                confirmCallback?.Invoke(true);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        async Task ButtonCancelTapped()
        {
            try
            {
                // The callback is never called here, so the caller is not told about a cancel.
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        public override Task Initialize(object navigationData)
        {
            try
            {
                // Any other kind of navigation data leaves the callback unchanged.
                if (navigationData is NexusRegisterNavigationModel)
                {
                    var model = navigationData as NexusRegisterNavigationModel;

                    confirmCallback = model?.ConfirmCallback;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            // Base initialization runs even if reading the callback failed.
            return base.Initialize(navigationData);
        }
    }
}
