/*
 * Tests the donation-card page. As a customer, one test opens it from the home menu, raises the
 * count to two cards of 500 and pays by card. The gateway then declines, and the server keeps the
 * new batch Pending. The guest tests open the page through Open with a card built by hand. They
 * check that the count drives the total and the pay button, that paying with no cards shows a
 * message and stays put, and that the terms page loads the donation terms.
 */
using System.Linq;
using Acr.UserDialogs;
using DLToolkit.Forms.Controls;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.HomeModule.DonationCardPage;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.MenuWebPage.View;
using NorteZa.Menu.View;
using NorteZa.Menu.ViewModel;
using NorteZa.Tests.Menu;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    [Collection("app")]
    public class DonationTests
    {
        private readonly AppFixture fixture;

        public DonationTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The card is built here rather than taken from the server's utility data; its payment
        /// mode id 7 differs from the 4 the menu route expects.
        /// </summary>
        private static DonationCardViewModel Open(App app)
        {
            // The menu passes Settings.DonationProperty, the card on offer.
            FormsHost.Invoke(() => HomeSteps.Navigation.NavigateToAsync<DonationCardViewModel>(
                new DonationCard { donationValue = 500, paymentModeID = 7, paymentModeName = "Rentenor Donation Card - Online" }));
            return HomeSteps.Vm<DonationCardViewModel>(HomeSteps.WaitPage<DonationPage>(app));
        }

        [Fact]
        public void TheHomeMenuOpensTheServersDonationCardWhosePaymentTheGatewayLeavesUnpaid()
        {
            var app = HomeSteps.StartAsCustomer(fixture);
            var home = HomeSteps.Vm<NorteZa.HomeModule.HomePage.ViewModel.HomaMaincategoryViewModel>(AppFixture.CurrentPage(app));
            // The menu's donation card comes from the utility data, so the menu is opened only
            // once that data has loaded.
            Assert.True(AppFixture.WaitFor(() => home.UtilityPayments.Count > 0), "utility data loaded");
            HomeSteps.Tap(MenuTests.Find<HamburgerView>(AppFixture.CurrentPage(app)));
            // The hamburger opens the menu slider as a popup; waiting until it is on top makes its
            // Instance and rows ready to read.
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is MasterMenuSliderView), "menu open");
            var menu = FormsHost.Invoke(() => (HamburgerViewModel)MasterMenuSliderView.Instance.BindingContext);
            // The menu is a flow list, so TapRow picks the row whose items include the "Donation
            // Card" entry.
            HomeSteps.TapRow(MenuTests.Find<FlowListView>(MasterMenuSliderView.Instance), FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == "Donation Card")));

            // The card of the initial utility data: its value, payment mode id and name.
            var page = HomeSteps.WaitPage<DonationPage>(app);
            var donation = HomeSteps.Vm<DonationCardViewModel>(page);
            // The card's value of 500 is shown as "Rs.500.00".
            Assert.True(AppFixture.WaitFor(() => donation.DisplayDonatePrice == "Rs.500.00"));
            Assert.Equal((4, "Rentenor Donation Card - Online"), FormsHost.Invoke(() => (donation.DonationCardProperty.paymentModeID, donation.DonationCardProperty.paymentModeName)));

            // Two presses give two cards of 500, so the total is 1000 and the pay button reads
            // "Pay Rs. 1000.00".
            HomeSteps.Press(page, "+");
            HomeSteps.Press(page, "+");
            Assert.True(AppFixture.WaitFor(() => donation.Total == 1000));
            HomeSteps.PopAll();
            HomeSteps.Press(page, "Pay Rs. 1000.00");
            HomeSteps.Run(HomeSteps.Vm<SelectCardPaymentViewModel>(HomeSteps.WaitPage<SelectCardPaymentPage>(app)).ICommandPay);
            var card = HomeSteps.Vm<CardDetailsViewModel>(HomeSteps.WaitPage<CardDetailsPage>(app));
            Cart.CartSteps.EnterCard(card);
            // Clearing the dialog log means the later check only sees dialogs raised by this
            // payment.
            UserDialogs.ClearLog();
            HomeSteps.Run(card.ICommandPay);
            // The after-checkout thank-you page shows even when the gateway declines; the decline
            // reaches the user as a dialog.
            HomeSteps.WaitPage<AfterCheckoutThankYouPage>(app);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == "The payment was declined. Please try again.")));
            lock (fixture.State.Sync)
            {
                // The batch with the latest CreatedOn is the one this payment just made.
                var batch = fixture.State.Batches.Values.OrderBy(b => b.CreatedOn).Last();
                Assert.Equal(("Donation card", "Pending"), (batch.PaymentOption, batch.Status));
                var line = Assert.Single(batch.Lines);
                // The single line holds mode 4, the card value "500" as its account number, and
                // the amount for two cards, 2 × 500 = 1000.
                Assert.Equal((4, "500", 1000.0), (line.ModeId, line.AccountNumber, line.Amount));
            }
        }

        [Fact]
        public void ChosenCardsSetTheTotalAndPayOpensTheCardPayment()
        {
            var app = HomeSteps.Home(fixture);
            var donation = Open(app);
            Assert.Equal("Rs.500.00", FormsHost.Invoke(() => donation.DisplayDonatePrice));

            HomeSteps.Run(donation.AddItemCommand);
            HomeSteps.Run(donation.AddItemCommand);
            // Each AddItemCommand adds one card of 500, so two runs give 1000.
            Assert.True(AppFixture.WaitFor(() => donation.Total == 1000));
            Assert.Equal("Pay Rs. 1000.00", FormsHost.Invoke(() => donation.PayButtonText));
            Assert.True(FormsHost.Invoke(() => donation.IsPayButtonVisible));
            HomeSteps.PopAll();

            HomeSteps.Run(donation.PayCommand);
            HomeSteps.WaitPage<SelectCardPaymentPage>(app);
        }

        [Fact]
        public void NoCardsCannotBePaidAndTheTermsPageLoadsTheDonationTerms()
        {
            var app = HomeSteps.Home(fixture);
            var donation = Open(app);

            HomeSteps.Run(donation.AddItemCommand);
            HomeSteps.Run(donation.RemoveItemCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 2));
            // With the count back to zero, the button falls back to "Pay Now" and is hidden.
            Assert.Equal("Pay Now", FormsHost.Invoke(() => donation.PayButtonText));
            Assert.False(FormsHost.Invoke(() => donation.IsPayButtonVisible));
            HomeSteps.PopAll();

            UserDialogs.ClearLog();
            // The command still runs with the button hidden; with zero cards it only shows the
            // message and the page stays.
            HomeSteps.Run(donation.PayCommand);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == "Please choose how many donation cards to buy.")));
            Assert.IsType<DonationPage>(AppFixture.CurrentPage(app));

            HomeSteps.Run(donation.ITermsandConditions);
            var terms = HomeSteps.WaitPage<ConditionWebPage>(app);
            // The terms page must load exactly the "terms/donation" address that
            // WebPageTests.Address builds.
            Assert.Equal(WebPageTests.Address("terms/donation"), WebPageTests.Loaded(terms));
        }
    }
}
