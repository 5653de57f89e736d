using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.LMDModule.ViewModel;
using NorteZa.UserModule.Delivery.Model;
using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    /// <summary>
    /// Asks whether the delivery is for the shopper or for someone else, then opens the address
    /// page with that answer.
    /// </summary>
    public class SetupDeliveryInfoPageViewModel : BaseViewModel
    {
        private bool _isForMe = true;
        private bool _isForSomeOne;
        private bool wasPressed;

        public SetupDeliveryInfoPageViewModel()
        {
            CommandNextButtonClicked = new Command(async () => await ExecuteNextButtonClicked());
        }

        public ICommand CommandNextButtonClicked { get; set; }

        public bool IsForMe
        {
            get { return _isForMe; }
            set
            {
                _isForMe = value;
                OnPropertyChanged();
                // Setting one flag true clears the other, but setting one false never sets the
                // other, so both can be false. The recursion stops because the nested call
                // receives false.
                if (value && _isForSomeOne)
                {
                    IsForSomeOne = false;
                }
            }
        }

        public bool IsForSomeOne
        {
            get { return _isForSomeOne; }
            set
            {
                _isForSomeOne = value;
                OnPropertyChanged();
                if (value && _isForMe)
                {
                    IsForMe = false;
                }
            }
        }

        private async Task ExecuteNextButtonClicked()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // IsMe is the negation of IsForSomeOne, so with both flags false the address is
                // for the shopper.
                await NavigationService.NavigateToAsync<AddressPageViewModel>(new DeliveryStatusModel { IsMe = !IsForSomeOne });
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressed = false;
            }
        }
    }
}
