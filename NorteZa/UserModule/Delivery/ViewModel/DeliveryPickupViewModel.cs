using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.Resx;
using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    /// <summary>
    /// First choice after sign-in: home delivery or store pickup. Delivery goes on to the
    /// "for me / for someone else" page, pickup to the store selection.
    /// </summary>
    public class DeliveryPickupViewModel : BaseViewModel
    {
        /// <summary>
        /// Delivery starts picked. SetChoice keeps exactly one of the two flags true.
        /// </summary>
        private bool _isCheckedDelivary = true;
        private bool _isCheckedStorePickup;
        private bool wasPressed;

        public DeliveryPickupViewModel()
        {
            ICommand_CheckedDelivary = new Command(() => SetChoice(true));
            ICommand_CheckedStorePickup = new Command(() => SetChoice(false));
            ICommandContinue = new Command(async () => await ExecuteContinue());
            ICommandDeliveryOrPickupGridClicked = new Command(async () => await ExecuteDeliveryOrPickupGridClicked());
        }

        public ICommand ICommand_CheckedDelivary { get; set; }
        public ICommand ICommand_CheckedStorePickup { get; set; }
        public ICommand ICommandContinue { get; set; }
        public ICommand ICommandDeliveryOrPickupGridClicked { get; set; }

        public bool IsCheckedDelivary
        {
            get { return _isCheckedDelivary; }
            set { _isCheckedDelivary = value; OnPropertyChanged(); }
        }

        public bool IsCheckedStorePickup
        {
            get { return _isCheckedStorePickup; }
            set { _isCheckedStorePickup = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Text of the link to the delivery grid web page.
        /// </summary>
        public string DeliveryOrPickupGridLabelString
        {
            get { return AppResources.DeliveryPickupPage_Sub; }
        }

        void SetChoice(bool delivery)
        {
            IsCheckedDelivary = delivery;
            IsCheckedStorePickup = !delivery;
        }

        private async Task ExecuteContinue()
        {
            if (wasPressed)
            {
                return;
            }
            // Blocks repeated taps from pushing the next page twice; it is released in finally.
            wasPressed = true;
            try
            {
                if (IsCheckedDelivary)
                {
                    await NavigationService.NavigateToAsync<SetupDeliveryInfoPageViewModel>();
                }
                else if (IsCheckedStorePickup)
                {
                    await NavigationService.NavigateToAsync<StorePickupViewModel>();
                }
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

        private async Task ExecuteDeliveryOrPickupGridClicked()
        {
            try
            {
                // WebviewType tells MenuWebPageViewModel which page to open.
                await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.DeliveryGridWebViewUrl);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }
}
