/*
 * Shows a popup after a successful payment. Four seconds after construction it closes itself and
 * navigates to the thank-you page, passing on the checkout data it received. NavigationService is
 * resolved before the timer starts, because the timer callback uses it.
 */
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.Services.NavigationServices;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using AnimationType = Rg.Plugins.Popup.Enums.AnimationType;

namespace NorteZa.PartialViews.Popups.PaymentResultPopups
{

    public partial class SuccessPopup : PopupPage
    {
        public INavigationService NavigationService { get; }
        public SuccessPopup(AfterCheckoutNavigationModel navData)
        {
            NavigationService = Locator.Instance.Resolve<INavigationService>();
            InitializeComponent();
            StartAnimation(navData);
        }

        private void StartAnimation(AfterCheckoutNavigationModel navData)
        {
            // The callback returns false, so the timer fires only once. The navigation task is
            // started without being awaited.
            Device.StartTimer(TimeSpan.FromSeconds(4), () =>
            {
                NextPageAsync(navData);
                return false;
            });
        }

        private async Task NextPageAsync(AfterCheckoutNavigationModel navData)
        {
            // Pops only while this popup is still on the stack, since it may have been dismissed
            // during the wait.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.PopAsync(true);
            await NavigationService.NavigateToAsync<AfterCheckoutThankYouPageViewModel>(navData);
        }
    }
}
