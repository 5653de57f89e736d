using System.Linq;
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.HomeModule.DonationCardPage;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.MenuWebPage.View;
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

        private static DonationCardViewModel Open(App app)
        {
            // The menu passes Settings.DonationProperty, the card on offer.
            FormsHost.Invoke(() => HomeSteps.Navigation.NavigateToAsync<DonationCardViewModel>(
                new DonationCard { donationValue = 500, paymentModeID = 7, paymentModeName = "Rentenor Donation Card - Online" }));
            return HomeSteps.Vm<DonationCardViewModel>(HomeSteps.WaitPage<DonationPage>(app));
        }

        [Fact]
        public void ChosenCardsSetTheTotalAndPayOpensTheCardPayment()
        {
            var app = HomeSteps.Home(fixture);
            var donation = Open(app);
            Assert.Equal("Rs.500.00", FormsHost.Invoke(() => donation.DisplayDonatePrice));

            HomeSteps.Run(donation.AddItemCommand);
            HomeSteps.Run(donation.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => donation.Total == 1000));
            Assert.Equal("Pay Rs. 1000.00", FormsHost.Invoke(() => donation.PayButtonText));
            Assert.True(FormsHost.Invoke(() => donation.IsPayButtonVisible));
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));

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
            Assert.Equal("Pay Now", FormsHost.Invoke(() => donation.PayButtonText));
            Assert.False(FormsHost.Invoke(() => donation.IsPayButtonVisible));
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));

            UserDialogs.ClearLog();
            HomeSteps.Run(donation.PayCommand);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == "Please choose how many donation cards to buy.")));
            Assert.IsType<DonationPage>(AppFixture.CurrentPage(app));

            HomeSteps.Run(donation.ITermsandConditions);
            var terms = HomeSteps.WaitPage<ConditionWebPage>(app);
            Assert.Equal(WebPageTests.Address("terms/donation"), WebPageTests.Loaded(terms));
        }
    }
}
