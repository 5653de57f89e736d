/*
 * Backs the Nexus registration info screen. When the screen appears, it asks the promotion service
 * whether the Nexus button should be active and exposes the answer as a bindable flag. Its
 * register command sends guests to a popup and everyone else to the registration page.
 */
using Autofac;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRegistration.ViewModel
{
    public class NexusRegistrationInfoViewModel : BaseViewModel
    {
        private bool _isNexusButtonActive;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        #region Methods

        /// <summary>
        /// The setter raises a change notification on every assignment, even an unchanged one, so
        /// bound views refresh each time OnAppearing runs.
        /// </summary>
        public bool IsNexusButtonActive
        {
            get => _isNexusButtonActive;
            set
            {
                _isNexusButtonActive = value;
                OnPropertyChanged(nameof(IsNexusButtonActive));
            }
        }

        #endregion Methods

        #region Command Initiates

        public ICommand ICommandRegisterNowButtonTapped { get; set; }

        public NexusRegistrationInfoViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;

            // Command receives the async lambda as a fire-and-forget action. With no CanExecute
            // delegate, the command stays executable whatever IsNexusButtonActive holds.
            ICommandRegisterNowButtonTapped = new Command(async () => await RegisterAsNexusUser());
        }

        private async Task RegisterAsNexusUser()
        {
            // Guests get the popup and return early, so only non-guest users reach the
            // registration page.
            if (AuthService.IsGuest())
            {
                await GuestUserPopupService.GuestuserPopup();
                return;
            }
            await NavigationService.NavigateToAsync<NexusRegistrationViewModel>();
        }

        #endregion Command Initiates

        #region UI Feature Handlers

        private void SetNexusButtonStatus()
        {
            try
            {
                // If this check throws, the error is logged and swallowed, and the flag keeps its
                // previous value (false before the first successful check).
                IsNexusButtonActive = PromotionService.ShouldKeepActiveNexusButtons();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        public override Task OnAppearing()
        {
            try
            {
                SetNexusButtonStatus();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

            // Because failures are caught above, base.OnAppearing still runs.
            return base.OnAppearing();
        }

        #endregion UI Feature Handlers
    }
}
