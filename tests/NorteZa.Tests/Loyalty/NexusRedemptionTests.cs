/*
 * Exercises loyalty-points redemption against the fixture's server state. A verified member enters
 * an amount and confirms it in an info popup. A six-digit code then arrives as a message, is
 * entered on the OTP page, and the member lands on card payment with the redeemed amount taken
 * off. OnRedemptionPage signs in, can register a card with a balance, and opens the redemption
 * page for a given cart total. Submit, ToOtpPage, ApprovalCode, Wrong and Enter step through the
 * flow in that order. Changes to fixture.State, and scans of its orders and redemptions, are made
 * under State.Sync.
 */
using System.Linq;
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.NexusModule.NexusRedemption.View;
using NorteZa.NexusModule.NexusRedemption.ViewModel;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRedemption;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using RentenorApi;
using Xamarin.Forms.Platform.Host;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;
using static NorteZa.Tests.Loyalty.SignInSteps;

namespace NorteZa.Tests.Loyalty
{
    [Collection("app")]
    public class NexusRedemptionTests
    {
        private readonly AppFixture fixture;

        public NexusRedemptionTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A signed-in member with the given balance on the redemption page for a cart of total.</summary>
        private (App App, RentenorApi.User User, LoyaltyMember Member, NexusRedemptionViewModel Vm, SelectCardPaymentModel Payment) OnRedemptionPage(double points, double total, bool member = true)
        {
            var (app, user) = SignedIn(fixture);
            LoyaltyMember card = null;
            // With member false no card is registered, so the signed-in user has no loyalty
            // account at all.
            if (member)
            {
                // Registration and the point balance are set under the same lock other readers of
                // fixture.State take.
                lock (fixture.State.Sync)
                {
                    card = fixture.State.Register(user, null);
                    card.PointsAwarded = points;
                }
            }
            // The cart's Total and SubTotal are both set to total, and the page shows that as its
            // subtotal.
            var payment = new SelectCardPaymentModel(PaymentCategory.Cart) { CartData = new CartAmountSummaryModel { Total = total, SubTotal = total } };
            Navigate(n => n.NavigateToAsync<NexusRedemptionViewModel>(payment));
            var vm = Page<NexusRedemptionPage, NexusRedemptionViewModel>(app);
            // Waits until the page shows the subtotal as total.ToString(), so a total of 300 shows
            // "300", which proves the navigation parameter arrived.
            Assert.True(AppFixture.WaitFor(() => vm.ShowSubtotalPoints == total.ToString()));
            return (app, user, card, vm, payment);
        }

        private static void Verify(NexusRedemptionViewModel vm, string mobile)
        {
            FormsHost.Invoke(() => vm.GetMobileNo = mobile);
            Run(vm.VerifyCommand);
        }

        private static void Submit(NexusRedemptionViewModel vm, double amount)
        {
            // Clears the dialog log so Alerted sees only what this submission raises.
            UserDialogs.ClearLog();
            FormsHost.Invoke(() => vm.GetRedemptionAmount = amount);
            Run(vm.SubmitCommand);
        }

        private static void Enter(NexusOTPViewModel otp, string code)
        {
            FormsHost.Invoke(() =>
            {
                // Each of the six boxes gets one character. A five-character code leaves the sixth
                // null, which the too-many-codes test uses to keep verify off. A code shorter than
                // five characters would throw on indexing.
                otp.otp1 = code[0].ToString();
                otp.otp2 = code[1].ToString();
                otp.otp3 = code[2].ToString();
                otp.otp4 = code[3].ToString();
                otp.otp5 = code[4].ToString();
                otp.otp6 = code.Length > 5 ? code[5].ToString() : null;
            });
            Run(otp.CommandSignInOTPBtnClicked);
        }

        private NexusOTPViewModel ToOtpPage(App app, NexusRedemptionViewModel vm, double amount)
        {
            Submit(vm, amount);
            // An info popup on top means the amount passed the client checks; its yes command
            // moves on to the OTP page.
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRedemptionInfo));
            Run(FormsHost.Invoke(() => ((NexusRedemptionInfoViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext).ICommandRepeatYes));
            return Page<NexusOTPpage, NexusOTPViewModel>(app);
        }

        private string ApprovalCode(RentenorApi.User user)
        {
            // Polls until the last message sent to the user's phone digits carries a six-character
            // code, then reads it again.
            Assert.True(AppFixture.WaitFor(() => fixture.State.LastMessageTo(user.PhoneDigits)?.Code?.Length == 6));
            return fixture.State.LastMessageTo(user.PhoneDigits).Code;
        }

        private static string Wrong(string code)
        {
            // Adds one to each digit modulo 10, so every position differs: '9' gives ('9' − '0' +
            // 1) % 10 = 0, so "123459" becomes "234560". It expects an all-digit code.
            return new string(code.Select(ch => (char)('0' + (ch - '0' + 1) % 10)).ToArray());
        }

        /// <summary>
        /// A Nexus member checking out by delivery comes to redemption with the points the server
        /// holds; more than the balance is refused, the texted code (after a wrong one) takes the
        /// points and the card pays the rest of the order.
        /// </summary>
        [Fact]
        public void AMemberCheckingOutByDeliveryRedeemsPointsAndTheCardPaysTheRest()
        {
            var (app, user) = SignedIn(fixture);
            LoyaltyMember member;
            lock (fixture.State.Sync)
            {
                member = fixture.State.Register(user, null);
                member.PointsAwarded = 300;
            }
            // The home address is saved before the cart is filled, ahead of checkout by delivery.
            NorteZa.Tests.Delivery.DeliverySteps.SaveHomeAddress(app);
            // A member on a new install is offered no registration on a Nexus Deal.
            NorteZa.Tests.Cart.CartSteps.FillCart();
            var tea = NorteZa.Tests.Home.ItemDetailTests.OpenFromSearch(app, "green tea", "P412");
            Run(tea.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => NorteZa.Tests.Home.ItemDetailTests.CartQty("P412") == 1));
            Assert.Empty(FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.OfType<NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup.NexusRegistrationNotification>().ToList()));
            NorteZa.Tests.Cart.CartSteps.FillCart(NorteZa.Tests.Cart.CartSteps.Row("P101", "Red Apple", 150, 2));
            Navigate(n => n.NavigateToAsync<ShoppingCartViewModel>());
            NorteZa.Tests.Delivery.DeliverySteps.CheckoutByDelivery(app);

            var vm = Page<NexusRedemptionPage, NexusRedemptionViewModel>(app);
            // The page shows the server's 300 points and the cart subtotal of 550, with entry off,
            // without Verify being called here.
            Assert.True(AppFixture.WaitFor(() => vm.GetAvaiablePoints == 300 && vm.ShowSubtotalPoints == "550" && !vm.IsEntryActive));
            // 400 is over the 300 balance though under the 550 subtotal, which gives VALIDAMOUNT.
            Submit(vm, 400);
            Assert.True(Alerted(Constants.NexusRedemption_VALIDAMOUNT));

            var otp = ToOtpPage(app, vm, 100);
            var code = ApprovalCode(user);
            Enter(otp, Wrong(code));
            Assert.True(Alerted("The approval code is incorrect."));
            Enter(otp, code);
            var select = Page<SelectCardPaymentPage, SelectCardPaymentViewModel>(app);
            // Worked: 300 − 100 redeemed leaves a balance of 200, and the card pays 550 − 100 =
            // 450.
            Assert.Equal(200, member.Balance);
            Assert.Equal(450, FormsHost.Invoke(() => select.TotalAmount));

            Run(select.ICommandPay);
            Page<CardDetailsPage, CardDetailsViewModel>(app);
            lock (fixture.State.Sync)
            {
                var order = fixture.State.Orders.Values.Single(o => o.UserId == user.Id);
                // The stored order keeps the full 550 total with 100 paid by points, and the card
                // payment recorded under its order number is 450.
                Assert.Equal((550.0, 100.0), (order.Total, order.NexusAmount));
                Assert.Equal(450, fixture.State.Payments[order.OrderNo].Amount);
            }
        }

        [Fact]
        public void RedeemWithTheTextedCodeTakesThePointsAtTheServer()
        {
            // Balance 500, cart total 300.
            var (app, user, member, vm, payment) = OnRedemptionPage(500, 300);

            // The mobile is entered as a leading 0 followed by the stored digits.
            Verify(vm, "0" + user.PhoneDigits);
            Assert.True(AppFixture.WaitFor(() => vm.GetAvaiablePoints == 500 && vm.ShowTotalPoints == "500" && !vm.IsEntryActive));

            var otp = ToOtpPage(app, vm, 100);
            var code = ApprovalCode(user);
            Enter(otp, Wrong(code));
            Assert.True(Alerted("The approval code is incorrect."));
            // A wrong code redeems nothing at the server.
            Assert.Equal(0, member.PointsRedeemed);

            Enter(otp, code);
            Page<SelectCardPaymentPage, SelectCardPaymentViewModel>(app);
            // 500 − 100 = 400; the payment model is marked as a redemption and carries the amount
            // and a reference that keys the server's redemption record.
            Assert.Equal(400, member.Balance);
            Assert.True(payment.IsNexusRedemOption);
            Assert.Equal(100, payment.NexusAmount);
            Assert.Equal("Redeemed", fixture.State.Redemptions[payment.TrxReferance].Status);
        }

        [Fact]
        public void ReturnGoesBackToTheCartWithoutRedeeming()
        {
            var (app, _, member, vm, _) = OnRedemptionPage(500, 300);
            // The delivery option setting is "Pickup" when Return runs; the test then expects the
            // cart page and an unchanged 500 balance.
            AppSettings.deliveryOptionFlag = "Pickup";

            Run(vm.ReturnCommand);

            Page<ShoppingCartPage, object>(app);
            Assert.Equal(500, member.Balance);
        }

        [Fact]
        public void NonMemberAndBadNumberGetTheMessageAndCannotRedeem()
        {
            var (_, user, _, vm, _) = OnRedemptionPage(0, 300, member: false);

            // A five-digit number is refused as a mobile.
            Verify(vm, "07712");
            Assert.True(Alerted(Constants.NexusRedemption_VALIDMOBIL));

            Verify(vm, "0" + user.PhoneDigits);
            Assert.True(Alerted("No Nexus card has that number."));
            // After the failed lookup the entry stays active and the total points show the default
            // constant.
            Assert.True(FormsHost.Invoke(() => vm.IsEntryActive && vm.ShowTotalPoints == Constants.NexusRedemption_DefultValue));

            // Submitting with no card gives NOPOINTS and records no redemption for this user.
            Submit(vm, 50);
            Assert.True(Alerted(Constants.NexusRedemption_NOPOINTS));
            lock (fixture.State.Sync)
            {
                Assert.DoesNotContain(fixture.State.Redemptions.Values, r => r.UserId == user.Id);
            }
        }

        [Fact]
        public void AmountsOverTheBalanceOrTheTotalAreRefusedBeforeAnyCode()
        {
            var (_, user, member, vm, _) = OnRedemptionPage(500, 300);
            Verify(vm, "0" + user.PhoneDigits);
            Assert.True(AppFixture.WaitFor(() => vm.GetAvaiablePoints == 500));

            // With balance 500 and total 300: 0 is refused as an amount, 400 is over the total
            // (OVER), and 600 is over the balance, with the balance added as "500.00".
            Submit(vm, 0);
            Assert.True(Alerted(Constants.NexusRedemption_REDEMPTAMOUNT));
            Submit(vm, 400);
            Assert.True(Alerted(Constants.NexusRedemption_OVER));
            Submit(vm, 600);
            Assert.True(Alerted(Constants.NexusRedemption_OVERREDEEM + " 500.00"));

            lock (fixture.State.Sync)
            {
                // Marking 300 as redeemed makes a fresh Verify show 500 − 300 = 200 available, and
                // 250 is then over that balance.
                member.PointsRedeemed = 300;
            }
            Verify(vm, "0" + user.PhoneDigits);
            Assert.True(AppFixture.WaitFor(() => vm.GetAvaiablePoints == 200));
            Submit(vm, 250);
            Assert.True(Alerted(Constants.NexusRedemption_VALIDAMOUNT));

            // No refused amount opened an info popup or recorded a redemption.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            lock (fixture.State.Sync)
            {
                Assert.DoesNotContain(fixture.State.Redemptions.Values, r => r.UserId == user.Id);
            }
        }

        [Fact]
        public void TooManyWrongCodesNeedANewCodeAndTheResentCodeWorks()
        {
            var (app, user, member, vm, payment) = OnRedemptionPage(500, 300);
            Verify(vm, "0" + user.PhoneDigits);
            Assert.True(AppFixture.WaitFor(() => vm.GetAvaiablePoints == 500));
            var otp = ToOtpPage(app, vm, 50);
            var first = ApprovalCode(user);

            // With only five digits the sixth box is null and verify stays off.
            Enter(otp, first.Substring(0, 5));
            Assert.False(FormsHost.Invoke(() => otp.IsVerifyActive));
            // Three wrong codes, each alerted; after them even the correct code is refused and the
            // balance stays 500.
            for (int i = 0; i < 3; i++)
            {
                UserDialogs.ClearLog();
                Enter(otp, Wrong(first));
                Assert.True(Alerted("The approval code is incorrect."));
            }
            Enter(otp, first);
            Assert.True(Alerted("Too many wrong codes"));
            Assert.Equal(500, member.Balance);

            Run(otp.CommandResendOTPBtnClicked);
            // Resending makes a second redemption record for the user, and the count is read under
            // the lock.
            Assert.True(AppFixture.WaitFor(() => { lock (fixture.State.Sync) { return fixture.State.Redemptions.Values.Count(r => r.UserId == user.Id) == 2; } }));
            Enter(otp, ApprovalCode(user));
            Page<SelectCardPaymentPage, SelectCardPaymentViewModel>(app);
            // The new code redeems 50, leaving 500 − 50 = 450.
            Assert.Equal(450, member.Balance);
        }
    }
}
