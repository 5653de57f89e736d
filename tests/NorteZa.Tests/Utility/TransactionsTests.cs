/*
 * Checks the utility transactions list and its date-range filter. OneCheckedOutBill signs in,
 * saves one CEB bill of 1000, follows my payments to the card details page without paying, and
 * then opens my transactions through the navigation service. That unpaid checkout is enough for
 * today's transaction to be listed. One test opens a row's details and checks amounts and fees;
 * the other cancels the filter popup and then filters to a past range.
 */
using System;
using System.Linq;
using NorteZa.PartialViews.Popups.DateRangePopups;
using NorteZa.UtilityModule.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Utility.UtilitySession;

namespace NorteZa.Tests.Utility
{
    [Collection("app")]
    public class TransactionsTests
    {
        private readonly AppFixture fixture;

        public TransactionsTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in, adds a CEB bill and checks it out (the batch stays unpaid); opens my transactions.</summary>
        private (App App, MyTransactionViewModel Transactions) OneCheckedOutBill()
        {
            var (app, _) = SignIn(fixture);
            var payments = Open<UtilityPaymentsViewModel>(app);
            Assert.True(Wait(() => payments.UtilityTypes.Count > 0));
            Run(payments.UtilityTypeItemTappedCommand, Read(() => payments.UtilityTypes.First(t => t.name == "Electricity")));
            var details = WaitForPage<UtilityPaymentsDetailsViewModel>(app);
            Assert.True(Wait(() => details.PaymentModes?.Count > 0));
            Run(details.UtilityItemTappedCommand, Read(() => details.PaymentModes.First(m => m.name == "CEB Electricity")));
            var add = WaitForPage<UtilityAddToPaymentViewModel>(app);
            Assert.True(Wait(() => add.PaymentMode != null));
            FormsHost.Invoke(() =>
            {
                add.Model.Value1Label = "4567890123";
                add.Model.Value2Label = "1000";
            });
            Run(add.AddToPaymentCommand);
            Assert.True(Wait(() => SavedPayments().Count == 1));
            Run(add.MyPaymentsTappedCommand);
            var my = WaitForPage<MyPaymentsViewModel>(app);
            Assert.True(Wait(() => my.MyPayments.Count == 1));
            Run(my.MyPaymentsDetailsCommand);
            var summary = WaitForPage<MyPaymentsDetailsViewModel>(app);
            Assert.True(Wait(() => summary.MyPayments?.Count == 1));
            Run(summary.PayCommand);
            var select = WaitForPage<NorteZa.CartModule.CheckOutPage.ViewModel.SelectCardPaymentViewModel>(app);
            Run(select.ICommandPay);
            // Stopping at the card page leaves the checkout's batch unpaid, yet the test below
            // still expects it listed.
            WaitForPage<NorteZa.CartModule.CheckOutPage.ViewModel.CardDetailsViewModel>(app);
            return (app, Open<MyTransactionViewModel>(app));
        }

        [Fact]
        public void TransactionsListTodaysBillsAndOpenTheirDetails()
        {
            var (app, transactions) = OneCheckedOutBill();

            Assert.True(Wait(() => transactions.TransactionCollection.Count == 1));
            var row = Read(() => transactions.TransactionCollection[0]);
            Assert.Equal("4567890123", row.AccountNumber);
            // Both the selection and the command parameter are set to the same row.
            FormsHost.Invoke(() => transactions.SelectedTransaction = row);
            Run(transactions.TransactionSelectedCommand, row);

            var details = WaitForPage<MyTransactionDetailsPageViewModel>(app);
            Assert.True(Wait(() => details.TransactionCollection?.Count == 1));
            var line = Read(() => details.TransactionCollection[0]);
            // 1040.00 is the bill's 1000 plus the 15.00 and 25.00 checked below, so the detail
            // amount includes both fees.
            Assert.Equal("1040.00", line.TransactionAmount);
            // Named as My Payments names them: the card's 1.5 % is the convenience fee, CEB's 25.00 the service charge.
            Assert.Equal("15.00", line.ConvenienceFee);
            Assert.Equal("25.00", line.ServiceCharge);
            // The detail line must belong to the tapped row, matched by reference number.
            Assert.Equal(row.ReferenceNumber, line.ReferenceNumber);
        }

        [Fact]
        public void TheDateRangeFilterReloadsAndCancelLeavesTheList()
        {
            var (_, transactions) = OneCheckedOutBill();
            Assert.True(Wait(() => transactions.TransactionCollection.Count == 1));

            Run(transactions.FilterCommand);
            Assert.True(Wait(() => PopupNavigation.Instance.PopupStack.LastOrDefault()?.BindingContext is DateRangePopupPageViewModel));
            var popup = Read(() => (DateRangePopupPageViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext);
            Run(popup.CancelCommand);
            Assert.True(Wait(() => PopupNavigation.Instance.PopupStack.Count == 0));
            // Cancel closes the popup and keeps the one loaded row.
            Assert.Equal(1, Read(() => transactions.TransactionCollection.Count));

            Run(transactions.FilterCommand);
            Assert.True(Wait(() => PopupNavigation.Instance.PopupStack.LastOrDefault()?.BindingContext is DateRangePopupPageViewModel));
            popup = Read(() => (DateRangePopupPageViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext);
            // The range runs from seven to five days before today, so it leaves out today's bill.
            var lastWeek = DateTime.Today.AddDays(-7);
            FormsHost.Invoke(() =>
            {
                popup.FromDate = lastWeek;
                // Each date is set on its property and also passed to DateSelected with "FROM" or
                // "TO".
                popup.DateSelected(lastWeek, "FROM");
                popup.ToDate = lastWeek.AddDays(2);
                popup.DateSelected(lastWeek.AddDays(2), "TO");
            });
            Run(popup.FilterCommand);

            // Applying the filter closes the popup and reloads the list with no rows.
            Assert.True(Wait(() => PopupNavigation.Instance.PopupStack.Count == 0 && transactions.TransactionCollection.Count == 0));
        }
    }
}
