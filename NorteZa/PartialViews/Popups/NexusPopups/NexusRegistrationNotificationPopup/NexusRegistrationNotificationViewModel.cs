/*
 * Backs a popup that lets the user either go on to the registration info page or dismiss the
 * popup, with an optional "do not show" checkbox. Initialize keeps a persisted count of showings
 * and reveals the checkbox from the third showing on. The checkbox command only stores the choice
 * in a field, and Cancel is the only path that writes it to settings, so Confirm leaves the saved
 * setting unchanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.NexusModule.NexusRegistration.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup
{
    public class NexusRegistrationNotificationViewModel : BaseViewModel
    {
        /// <summary>
        /// Latest checkbox state; it is not persisted until Cancel is tapped.
        /// </summary>
        bool doNotShowDialog;
        bool wasPressedConfirm;

        bool _showCheckBox;
        public bool ShowCheckBox
        {
            get => _showCheckBox;
            set
            {
                _showCheckBox = value;
                OnPropertyChanged(nameof(ShowCheckBox));
            }
        }
        public ICommand ClickConfirmCommand { get; set; }
        public ICommand ClickCancelCommand { get; set; }
        public ICommand DoNotShowCheckedChangedCommand { get; set; }
        public NexusRegistrationNotificationViewModel()
        {
            ClickConfirmCommand = new Command(async () => await ButtonConfirmTapped());
            ClickCancelCommand = new Command(async () => await ButtonCancelTapped());
            DoNotShowCheckedChangedCommand = new Command<bool>(DoNotShowCheckedChanged);
        }

        async Task ButtonConfirmTapped()
        {
            // Ignores repeated taps while the pop and navigation are still awaited; the finally
            // block clears the flag so later taps work even after an error.
            if (wasPressedConfirm)
                return;
            wasPressedConfirm = true;
            try
            {
                // Closes the popup before navigating, so the info page is not opened under it.
                await PopupNavigation.Instance.PopAsync(true);
                await NavigationService.NavigateToAsync<NexusRegistrationInfoViewModel>();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedConfirm = false;
            }

        }
        async Task ButtonCancelTapped()
        {
            try
            {
                // Writes the checkbox choice before the popup closes, so it is saved even if
                // closing throws.
                Settings.NexusMessageDoNotShow = doNotShowDialog;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

        }
        void DoNotShowCheckedChanged(bool doNotShowPopup)
        {
            try
            {
                doNotShowDialog = doNotShowPopup;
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
                // Counter goes 0→1 and 1→2 with the checkbox hidden, then 2→3 and 3→4 with it
                // shown; at 4 it stops growing and the else branch keeps the checkbox shown.
                if (Settings.NexusPopupPoppedUpCount <= 3)
                {
                    Settings.NexusPopupPoppedUpCount++;
                    ShowCheckBox = Settings.NexusPopupPoppedUpCount >= 3;
                }
                else
                {
                    ShowCheckBox = true;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            return base.Initialize(navigationData);
        }
    }
}
