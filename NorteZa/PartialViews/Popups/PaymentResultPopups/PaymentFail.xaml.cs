/*
 * Shows a payment-failure popup that dismisses itself after four seconds: it removes itself if
 * still on the popup stack, pops the current page through the resolved navigation service, then
 * passes the stored payment request to the caller's callback.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Services.NavigationServices;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.PartialViews.Popups.PaymentResultPopups
{
    public partial class PaymentFail : PopupPage
    {
        /// <summary>
        /// Invoked once, after both navigation steps, with pgResponse; a null callback is skipped.
        /// </summary>
        public Action<PaymentRequestModel> PerformMakePaymentCallback;
        public PaymentRequestModel pgResponse;
        public INavigationService NavigationService { get; }


        public PaymentFail(Action<PaymentRequestModel> _performMakePaymentCallback,
            PaymentRequestModel _pgResponse)
        {
            NavigationService = Locator.Instance.Resolve<INavigationService>();
            PerformMakePaymentCallback = _performMakePaymentCallback;
            pgResponse = _pgResponse;
            InitializeComponent();
            StartAnimation();
        }


        private void StartAnimation()
        {
            Device.StartTimer(TimeSpan.FromSeconds(4), () =>
            {
                // Not awaited, because the timer callback must return a bool synchronously.
                NextPageAsync();

                return false; // returns false to specify we don't want to repeat the timer
            });
        }

        private async Task NextPageAsync()
        {
            // Removal is skipped if the popup has already left the stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this, true);
            await NavigationService.PopAsync(true);
            PerformMakePaymentCallback?.Invoke(pgResponse);
        }
    }
}
