/*
 * Drives the utility my-payments screens end to end against the fixture's server state and the
 * device's MyPaymentsTable. AddBills signs in, walks Electricity and then CEB Electricity to the
 * add page, and saves each bill. OpenMyPayments then opens the saved list, and PayToCard carries
 * the details page through card selection and card entry to the thank-you page. The tests check
 * shown amounts and fees, limits on edited amounts, deletion, and whether the checkout's batch
 * ends Pending or Success, which depends on whether the batch was marked paid at the server before
 * the card was submitted.
 */
using System.Linq;
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.UtilityModule.ViewModel;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Utility.UtilitySession;

namespace NorteZa.Tests.Utility
{
    /// <summary>
    /// xUnit runs the "app" collection's tests one at a time on one shared AppFixture, so server
    /// state and database rows carry over unless a test's sign-in resets them.
    /// </summary>
    [Collection("app")]
    public class MyPaymentsTests
    {
        private readonly AppFixture fixture;

        public MyPaymentsTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Signs in and adds the bills through the biller's add page; returns it.</summary>
        private (App App, UtilityAddToPaymentViewModel Add) AddBills(params (string Account, string Amount)[] bills)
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
            // count is the number of bills saved so far, because each save must finish before the
            // next bill is typed into the same form.
            var count = 0;
            foreach (var (account, amount) in bills)
            {
                FormsHost.Invoke(() =>
                {
                    add.Model.Value1Label = account;
                    add.Model.Value2Label = amount;
                });
                Run(add.AddToPaymentCommand);
                count++;
                // The add page blanks the account field once the bill is stored. Waiting for both
                // the row count and the blank field keeps the next iteration from writing into a
                // form still being saved or reset.
                Assert.True(Wait(() => SavedPayments().Count == count && add.Model.Value1Label == ""));
            }
            return (app, add);
        }

        /// <summary>
        /// Moves from the add page to the saved list and waits until it holds expected rows, for
        /// example 2 after two bills.
        /// </summary>
        private static MyPaymentsViewModel OpenMyPayments(App app, UtilityAddToPaymentViewModel add, int expected)
        {
            Run(add.MyPaymentsTappedCommand);
            var my = WaitForPage<MyPaymentsViewModel>(app);
            Assert.True(Wait(() => my.MyPayments.Count == expected));
            return my;
        }

        [Fact]
        public void MyPaymentsListsTheSavedBillsAndDeletesOne()
        {
            var (app, add) = AddBills(("1234567890", "1500"), ("2345678901", "250.5"));
            var my = OpenMyPayments(app, add, 2);

            // Amounts typed as "1500" and "250.5" are listed with two decimals.
            Assert.Equal(new[] { "1500.00", "250.50" }, Read(() => my.MyPayments.Select(p => p.Amount).ToArray()));
            Assert.False(Read(() => my.IsEmptyViewVisible));
            // Deleting by account number shows the chosen row was removed: only 2345678901 may
            // remain stored.
            Run(my.DeletePaymentCommand, Read(() => my.MyPayments.First(p => p.PhoneNumber == "1234567890")));

            Assert.True(Wait(() => my.MyPayments.Count == 1));
            Assert.Equal("2345678901", SavedPayments().Single().DETAILS_VALUE);
            Run(my.DeletePaymentCommand, Read(() => my.MyPayments[0]));
            // Removing the last row both empties MyPaymentsTable and switches the list to its
            // empty view.
            Assert.True(Wait(() => my.IsEmptyViewVisible && SavedPayments().Count == 0));
        }

        [Fact]
        public void MyPaymentsDetailsShowTheServersFeesOnTheEditedAmountsAndTheCardPaysThem()
        {
            var (app, add) = AddBills(("1234567890", "1500"), ("2345678901", "250.5"));
            var my = OpenMyPayments(app, add, 2);
            // The edit is made only on the list's row; opening the details must write 300 back to
            // the stored payment, as checked below.
            FormsHost.Invoke(() => my.MyPayments[1].Amount = "300");

            Run(my.MyPaymentsDetailsCommand);

            var details = WaitForPage<MyPaymentsDetailsViewModel>(app);
            Assert.True(Wait(() => details.MyPayments?.Count == 2));
            Assert.Equal(300, SavedPayments().Single(p => p.DETAILS_VALUE == "2345678901").AMOUNT);
            // CEB's commission at the server: 1.5 % of the amount and 25.00 a bill.
            var shown = Read(() => NorteZa.Tests.Menu.MenuTests.Find<Xamarin.Forms.ListView>(AppFixture.CurrentPage(app)).ItemsSource
                .Cast<NorteZa.UtilityModule.Model.MyPaymentsDetailsModel>().Select(p => (p.ConvinienceFee, p.ServiceFee, p.TotalAmount)).ToArray());
            // 1500 gives 22.50 + 25.00 = 1547.50, and the edited 300 gives 4.50 + 25.00 = 329.50;
            // together they make the 1877 expected on the page and in the batch.
            Assert.Equal(new[] { ("22.50", "25.00", "1547.50"), ("4.50", "25.00", "329.50") }, shown);
            Assert.Equal(1877, Read(() => details.TotalAmount));

            // Passing false leaves the batch unpaid, so this test looks only at the batch total,
            // not at the outcome.
            var batchNo = PayToCard(app, false);

            Assert.Equal(1877, fixture.State.Batches[batchNo].Total);
        }

        [Fact]
        public void AmountsOutsideTheBillersLimitsKeepMyPaymentsOpen()
        {
            var (app, add) = AddBills(("1234567890", "1500"), ("2345678901", "500"), ("3456789012", "700"));
            var my = OpenMyPayments(app, add, 3);
            FormsHost.Invoke(() =>
            {
                // 99.99 is just under the 100.00 minimum, 100000.01 just over the 100000.00
                // maximum, and an empty amount is invalid.
                my.MyPayments[0].Amount = "99.99";
                my.MyPayments[1].Amount = "100000.01";
                my.MyPayments[2].Amount = "";
            });

            Run(my.MyPaymentsDetailsCommand);

            Assert.True(Wait(() => my.MyPayments[0].IsErrorAmountVisible));
            Assert.Equal("Minimum amount to pay is Rs. 100.00", Read(() => my.MyPayments[0].ErrorMessage));
            Assert.Equal("Maximum amount to pay is Rs. 100000.00", Read(() => my.MyPayments[1].ErrorMessage));
            Assert.Equal("Amount is not valid", Read(() => my.MyPayments[2].ErrorMessage));
            // Failed checks keep the list on top and store none of the edits, so the first bill
            // still holds 1500 rather than 99.99.
            Assert.IsType<MyPaymentsViewModel>(Read(() => AppFixture.CurrentPage(app).BindingContext));
            Assert.Equal(1500, SavedPayments().Single(p => p.DETAILS_VALUE == "1234567890").AMOUNT);
        }

        /// <summary>From my payments' details through the card pages; returns the batch the checkout opened.</summary>
        private string PayToCard(App app, bool markPaid)
        {
            var details = WaitForPage<MyPaymentsDetailsViewModel>(app);
            Assert.True(Wait(() => details.MyPayments?.Count > 0));
            Run(details.PayCommand);
            var select = WaitForPage<SelectCardPaymentViewModel>(app);
            Run(select.ICommandPay);
            var card = WaitForPage<CardDetailsViewModel>(app);
            RentenorApi.UtilityBatch batch;
            // The newest batch by CreatedOn is the one this checkout opened; it is read, and
            // marked paid if asked, under the shared state's lock.
            lock (fixture.State.Sync)
            {
                batch = fixture.State.Batches.Values.OrderBy(b => b.CreatedOn).Last();
                // Marking the batch paid before the card is submitted is what lets the checkout
                // succeed; otherwise the app reports the payment declined.
                if (markPaid)
                {
                    fixture.State.MarkPaid(batch.BatchNo);
                }
            }
            // The card page must charge exactly the total the server computed for the batch.
            Assert.Equal(batch.Total, Read(() => card.Amount));
            // Clearing the dialog log leaves only this checkout's messages for the caller's
            // checks.
            UserDialogs.ClearLog();
            Cart.CartSteps.EnterCard(card);
            Run(card.ICommandPay);
            WaitForPage<AfterCheckoutThankYouPageViewModel>(app);
            return batch.BatchNo;
        }

        [Fact]
        public void PayingThroughCheckoutWithoutTheCardPaymentIsDeclined()
        {
            var (app, add) = AddBills(("1234567890", "1500"));
            var my = OpenMyPayments(app, add, 1);
            Run(my.MyPaymentsDetailsCommand);

            var batchNo = PayToCard(app, false);

            Assert.True(Wait(() => UserDialogs.Log.Any(d => d.Message == "The payment was declined. Please try again.")));
            Assert.Equal("Pending", fixture.State.Batches[batchNo].Status);
            // 1500 plus 22.50 commission plus the 25.00 fee gives 1547.5; after a decline the
            // batch stays Pending and the bill stays saved.
            Assert.Equal(1547.5, fixture.State.Batches[batchNo].Total);
            Assert.Single(SavedPayments());
        }

        [Fact]
        public void APaidCheckoutSettlesTheBatchAndEmptiesMyPayments()
        {
            var (app, add) = AddBills(("1234567890", "1500"), ("2345678901", "200"));
            var my = OpenMyPayments(app, add, 2);
            Run(my.MyPaymentsDetailsCommand);

            var batchNo = PayToCard(app, true);

            Assert.True(Wait(() => SavedPayments().Count == 0));
            Assert.Equal("Success", fixture.State.Batches[batchNo].Status);
            // The settled batch keeps one line per bill, in the order the bills were added.
            Assert.Equal(new[] { "1234567890", "2345678901" }, fixture.State.Batches[batchNo].Lines.Select(l => l.AccountNumber).ToArray());
            Assert.DoesNotContain(UserDialogs.Log, d => d.Message == "The payment was declined. Please try again.");
        }
    }
}
