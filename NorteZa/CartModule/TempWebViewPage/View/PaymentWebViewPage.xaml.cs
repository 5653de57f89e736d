/*
 * Shows a payment web page with a progress bar that is visible while the web view navigates. Once
 * a navigation completes, the page moves on to the after-checkout thank-you screen as a card
 * payment.
 */
using System;
using System.Threading.Tasks;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.Helpers;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NavigationServices;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.TempWebViewPage.View
{ [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentWebViewPage : ContentPage
    {
        protected readonly INavigationService NavigationService;

        public PaymentWebViewPage()
        {
            InitializeComponent();
            NavigationService = Locator.Instance.Resolve<INavigationService>();
            // Loads a fixed address as soon as the page is constructed.
            Webview.Source = "https://www.nsb.lk/";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Animates the bar to 90% over 900 ms; it is hidden again when navigation completes.
            await progress.ProgressTo(0.9, 900, Easing.SpringIn);
        }

        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            progress.IsVisible = true;
        }

        protected async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
            // Each completed navigation waits five seconds and then opens the thank-you page with
            // the card payment type.
            await Task.Delay(5000);
            await NavigationService.NavigateToAsync<AfterCheckoutThankYouPageViewModel>(PublicEnums.PaymentType.Card);
        }
    }
}
