/*
 * Checks adding a utility bill account to My Payments: the category list and the one biller under
 * each, a saved account, an account the server rejects, a repeated account, slashes in a water
 * account, and the account and amount messages. Tests sign in and move from the category list to a
 * biller's add page through the UtilitySession helpers, reading view model state with Read and
 * polling with Wait. Saved accounts are checked through SavedPayments, and the server's rejections
 * through the dialog log.
 */
using System.Linq;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.UtilityModule.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Utility.UtilitySession;

namespace NorteZa.Tests.Utility
{
    /// <summary>
    /// Shares the "app" collection so these tests never run in parallel with the other classes that
    /// drive the same app host.
    /// </summary>
    [Collection("app")]
    public class AddToPaymentTests
    {
        private readonly AppFixture fixture;

        public AddToPaymentTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in, opens utility payments from home, taps the category and then the biller.</summary>
        private (App App, UtilityPaymentsDetailsViewModel Details, UtilityAddToPaymentViewModel Add) OpenBiller(string category, string biller)
        {
            // Each call signs in anew, so every test starts with an empty My Payments list.
            var (app, _) = SignIn(fixture);
            var payments = Open<UtilityPaymentsViewModel>(app);
            Assert.True(Wait(() => payments.UtilityTypes.Count > 0));
            // First throws if no category has this name.
            var type = Read(() => payments.UtilityTypes.First(t => t.name == category));
            Run(payments.UtilityTypeItemTappedCommand, type);
            var details = WaitForPage<UtilityPaymentsDetailsViewModel>(app);
            // The null check treats a list that has not loaded yet as not ready instead of
            // throwing.
            Assert.True(Wait(() => details.PaymentModes?.Count > 0));
            var mode = Read(() => details.PaymentModes.First(m => m.name == biller));
            Run(details.UtilityItemTappedCommand, mode);
            var add = WaitForPage<UtilityAddToPaymentViewModel>(app);
            // PaymentMode being set shows the add page has received the chosen biller.
            Assert.True(Wait(() => add.PaymentMode != null));
            return (app, details, add);
        }

        private static void Enter(UtilityAddToPaymentViewModel add, string account, string amount)
        {
            FormsHost.Invoke(() =>
            {
                // Value1Label holds the account number and Value2Label the amount.
                add.Model.Value1Label = account;
                add.Model.Value2Label = amount;
            });
        }

        [Fact]
        public void EachCategoryTileOpensItsOwnBillers()
        {
            var (app, _) = SignIn(fixture);
            var payments = Open<UtilityPaymentsViewModel>(app);
            var page = Read(() => AppFixture.CurrentPage(app));

            // Exactly three categories are expected, in the order below.
            Assert.True(Wait(() => payments.UtilityTypes.Count == 3));
            Assert.Equal(new[] { "Electricity", "Water", "Mobile" }, Read(() => payments.UtilityTypes.Select(t => t.name).ToArray()));
            // Each category is paired with the one biller it should list.
            foreach (var (category, biller) in new[] { ("Electricity", "CEB Electricity"), ("Water", "National Water Board"), ("Mobile", "Mobitel Postpaid") })
            {
                // Here the tile is tapped through the page's view, unlike OpenBiller, which runs
                // the command directly.
                TapItem(page, Read(() => payments.UtilityTypes.First(t => t.name == category)));
                var details = WaitForPage<UtilityPaymentsDetailsViewModel>(app);
                // Waiting for the title makes sure the details belong to this category and not the
                // previous one.
                Assert.True(Wait(() => details.UtilityTitle == category && details.PaymentModes != null));
                // The subtitle is the category name plus " bills", e.g. "Water bills".
                Assert.Equal(category + " bills", Read(() => details.SubText));
                Assert.Equal(new[] { biller }, Read(() => details.PaymentModes.Select(m => m.name).ToArray()));
                // Back returns to the category list before the next tile is tapped.
                Run(details.NavigateBackCommand);
                WaitForPage<UtilityPaymentsViewModel>(app);
            }
        }

        [Fact]
        public void AddAValidAccountToMyPayments()
        {
            var (_, details, add) = OpenBiller("Electricity", "CEB Electricity");
            // The spaces around the account are trimmed; it is saved as "1234567890".
            Enter(add, " 1234567890 ", "1500");

            Run(add.AddToPaymentCommand);

            Assert.True(Wait(() => SavedPayments().Count == 1));
            var saved = SavedPayments().Single();
            Assert.Equal("1234567890", saved.DETAILS_VALUE);
            Assert.Equal(1500, saved.AMOUNT);
            Assert.Equal("CEB Electricity", saved.TITLE);
            // The saved minimum of 100 matches the "Minimum amount to pay is Rs.100.00" message in
            // the rules test.
            Assert.Equal(100, saved.MIN_VALUE);
            // After saving, the badge counts one account and the account field is emptied for the
            // next entry.
            Assert.True(Wait(() => add.PaymentsItemCount == 1 && add.IsPaymentsCountVisible && add.Model.Value1Label == ""));
            // A success popup is left on the popup stack.
            Assert.True(Read(() => PopupNavigation.Instance.PopupStack.OfType<NotificationPopup>().Any()));
            // Going back, the add page calls the biller page back to refresh its badge.
            Run(add.NavigateBackCommand);
            // The biller page's badge also shows the count of one.
            Assert.True(Wait(() => details.IsPaymentsCountVisible && details.PaymentsItemCount == 1));
        }

        [Fact]
        public void AnAccountTheBillerDoesNotKnowIsRejectedWithTheServersMessage()
        {
            var (_, _, add) = OpenBiller("Electricity", "CEB Electricity");
            // Clearing the log means only dialogs raised by this add are matched.
            UserDialogs.ClearLog();
            Enter(add, "9999999999", "1500");

            Run(add.AddToPaymentCommand);

            // The dialog shows the server's own message naming the biller and the account.
            Assert.True(Wait(() => UserDialogs.Log.Any(d => d.Message == "CEB Electricity has no account 9999999999.")));
            Assert.Empty(SavedPayments());
            // The rejected account is kept in the field as typed.
            Assert.Equal("9999999999", Read(() => add.Model.Value1Label));
        }

        [Fact]
        public void TheSameAccountTwiceIsRefused()
        {
            var (_, _, add) = OpenBiller("Electricity", "CEB Electricity");
            Enter(add, "2345678901", "500");
            Run(add.AddToPaymentCommand);
            // Waits for the first save to finish and clear the field before the same account is
            // entered again.
            Assert.True(Wait(() => SavedPayments().Count == 1 && add.Model.Value1Label == ""));
            UserDialogs.ClearLog();

            Enter(add, "2345678901", "800");
            Run(add.AddToPaymentCommand);

            Assert.True(Wait(() => UserDialogs.Log.Any(d => d.Message.Contains("already added to My Payments"))));
            // The second add is refused, so only one account is saved.
            Assert.Single(SavedPayments());
        }

        [Fact]
        public void AWaterAccountWrittenWithSlashesIsSavedWithout()
        {
            var (_, _, add) = OpenBiller("Water", "National Water Board");
            Enter(add, "12/34/567/890/12", "2000");

            Run(add.AddToPaymentCommand);

            // If nothing is saved, the dialog messages are shown as the failure text.
            Assert.True(Wait(() => SavedPayments().Count == 1), string.Join(" | ", UserDialogs.Log.Select(d => d.Message)));
            // Slashes are dropped: "12/34/567/890/12" is saved as "123456789012".
            Assert.Equal("123456789012", SavedPayments().Single().DETAILS_VALUE);
        }

        [Fact]
        public void AmountAndAccountRulesShowTheirMessages()
        {
            var (_, _, add) = OpenBiller("Electricity", "CEB Electricity");

            Enter(add, "", "");
            Run(add.AddToPaymentCommand);
            // Adding with both fields empty sets a required message for each.
            Assert.True(Wait(() => add.ErrorMessageAccountNumber == "Account number is required" && add.ErrorMessageAmount == "Amount is required"));

            Enter(add, "12345", "abc");
            // The validate commands check the fields without adding anything.
            Run(add.ValidateAccountCommand);
            Run(add.ValidateAmountCommand);
            Assert.Equal("Account number is not valid", Read(() => add.ErrorMessageAccountNumber));
            Assert.Equal("Amount is not valid", Read(() => add.ErrorMessageAmount));

            // The account is now valid, so its message hides; 99.99 is just under the minimum of
            // 100.
            Enter(add, "1234567890", "99.99");
            Run(add.ValidateAccountCommand);
            Run(add.ValidateAmountCommand);
            Assert.False(Read(() => add.IsAccountNumberErrorMessageVisible));
            Assert.Equal("Minimum amount to pay is Rs.100.00", Read(() => add.ErrorMessageAmount));

            // 100000.01 is just over the maximum of 100000 and is refused when adding.
            Enter(add, "1234567890", "100000.01");
            Run(add.AddToPaymentCommand);
            Assert.True(Wait(() => add.ErrorMessageAmount == "Maximum amount to pay is Rs.100000"));
            // None of the refused attempts saved an account.
            Assert.Empty(SavedPayments());

            // ClearAll empties both fields and hides the amount message.
            Run(add.ClearAllCommand);
            Assert.Equal("", Read(() => add.Model.Value1Label));
            Assert.Equal("", Read(() => add.Model.Value2Label));
            Assert.False(Read(() => add.IsAmountErrorMessageVisible));
        }
    }
}
