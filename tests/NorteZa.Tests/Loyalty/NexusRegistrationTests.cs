/*
 * End-to-end tests of Nexus loyalty registration, run against a started app and the fake server
 * state the shared fixture holds. Each test signs in a fresh customer through SignInSteps and runs
 * view-model commands on the Forms main thread. It then checks the page on top, the popup stack,
 * the UserDialogs log, the settings and the server's member records. The first test goes from the
 * info page through the terms page, the form and the confirmation popup to a new member with the
 * fee in the cart. The second test covers the terms check, cancelling, and a user who is already a
 * member. The third test covers the registration offer raised by adding a Nexus Deal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.ItemDetailPage.View;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.NexusModule.NexusRegistration.View;
using NorteZa.NexusModule.NexusRegistration.ViewModel;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationPopup;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.Tests.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;
using static NorteZa.Tests.Loyalty.SignInSteps;

namespace NorteZa.Tests.Loyalty
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel. These tests rely on that because
    /// the popup stack, the settings and the dialog log are global.
    /// </summary>
    [Collection("app")]
    public class NexusRegistrationTests
    {
        private readonly AppFixture fixture;

        public NexusRegistrationTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Runs the info page's register-now command, then waits until the registration form is on
        /// top and returns its view model. The Page call fails the test if the tap lands anywhere
        /// else. The app must already be signed in.
        /// </summary>
        private NexusRegistrationViewModel OpenForm(App app)
        {
            Navigate(n => n.NavigateToAsync<NexusRegistrationInfoViewModel>());
            var info = Page<NexusRegistrationInfo, NexusRegistrationInfoViewModel>(app);
            Run(info.ICommandRegisterNowButtonTapped);
            return Page<NexusRegistration, NexusRegistrationViewModel>(app);
        }

        [Fact]
        public void RegisterNowTermsFormAndConfirmationMakeAMember()
        {
            // SignedIn gives the user the first name "Nimal", which is the name the new member
            // record is expected to carry below.
            var (app, user) = SignedIn(fixture);
            // The menu opens the info page over the home page.
            NorteZa.Tests.Delivery.DeliverySteps.SaveHomeAddress(app);
            NorteZa.Tests.Cart.CartSteps.FillCart();
            var form = OpenForm(app);

            // Terms opens its own page, and going back must show the same form again. The terms
            // flag and the register command that follow act on the form instance captured before.
            Run(form.TermsCommand);
            Page<NexusRegistrationTermsAndConditions, NexusRegistrationTermsAndConditionsViewModel>(app);
            Run(form.ICommandNavigateBack);
            Page<NexusRegistration, NexusRegistrationViewModel>(app);

            // IsTermsAccepted is a bound property, so it is set on the main thread.
            FormsHost.Invoke(() => form.IsTermsAccepted = true);
            Run(form.RegisterCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRegistrationMembershipConfirmation));
            // The popup's binding context is read on the main thread and cast to the confirmation
            // view model, so that its confirm command can be run.
            Run(((NexusRegistrationMembershipConfirmationViewModel)FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext)).ClickConfirmCommand);

            // The member is created by the server while the app's command runs, so the test polls
            // for it before reading it.
            Assert.True(AppFixture.WaitFor(() => fixture.State.MemberOf(user) != null));
            var member = fixture.State.MemberOf(user);
            Assert.Equal("Nimal", member.FirstName);
            // The new card number must appear in some alert message; Alerted matches substrings.
            Assert.True(Alerted(member.CardNo));
            Assert.True(AppFixture.WaitFor(() => AppSettings.RegisteredWithNexus));
            Page<HomaMaincategoryPage, object>(app);

            // The Rs 200 membership fee is in the cart.
            Navigate(n => n.NavigateToAsync<ShoppingCartViewModel>());
            var cart = Page<ShoppingCartPage, ShoppingCartViewModel>(app);
            // The cart loads asynchronously, so the test polls for it. It must hold exactly one
            // line, item P900, with a total of 200.
            Assert.True(AppFixture.WaitFor(() => cart.ShoppingCollection.Count == 1 && cart.ShoppingCollection[0].ItemCode == "P900" && cart.Total == 200));
            Assert.True(AppSettings.NexusItemAddedToCart);

            // The new member's checkout goes on to redemption, which looks the member's number up.
            NorteZa.Tests.Delivery.DeliverySteps.CheckoutByDelivery(app);
            var redemption = Page<NorteZa.NexusModule.NexusRedemption.View.NexusRedemptionPage, NorteZa.NexusModule.NexusRedemption.ViewModel.NexusRedemptionViewModel>(app);
            // The test only waits for IsEntryActive to turn false; it asserts nothing else on the
            // redemption page.
            Assert.True(AppFixture.WaitFor(() => !redemption.IsEntryActive));
        }

        [Fact]
        public void RegistrationNeedsTheTermsAndCancelSendsNothingAndAMemberIsRefused()
        {
            var (app, user) = SignedIn(fixture);
            var form = OpenForm(app);

            // With the terms not accepted, register raises an alert. The next line proves that no
            // confirmation popup was pushed.
            Run(form.RegisterCommand);
            Assert.True(Alerted("Please accept the terms and conditions."));
            // ToList copies the popup stack on the main thread, so Assert.Empty does not enumerate
            // it from the test thread.
            Assert.Empty(FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.ToList()));

            FormsHost.Invoke(() => form.IsTermsAccepted = true);
            Run(form.RegisterCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRegistrationMembershipConfirmation));
            // Cancel must close the popup and leave the server with no member for this user.
            Run(((NexusRegistrationMembershipConfirmationViewModel)FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext)).ClickCancelCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.Null(fixture.State.MemberOf(user));

            // The member is written straight into the server state under its Sync lock. This makes
            // the user an existing member before the third register attempt.
            lock (fixture.State.Sync)
            {
                fixture.State.Register(user, null);
            }
            Run(form.RegisterCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NexusRegistrationMembershipConfirmation));
            Run(((NexusRegistrationMembershipConfirmationViewModel)FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext)).ClickConfirmCommand);
            Assert.True(Alerted("already a Nexus member"));
            lock (fixture.State.Sync)
            {
                // Exactly one member for this user must remain. The refused registration must not
                // add a second record.
                Assert.Single(fixture.State.Members.Values, m => m.UserId == user.Id);
            }
            Page<NexusRegistration, NexusRegistrationViewModel>(app);
        }

        /// <summary>
        /// A Nexus Deal added on its page offers registration: confirm opens the info page, cancel
        /// closes it, and from the third time "do not show again" with cancel stops it.
        /// </summary>
        [Fact]
        public void ANexusDealAddedOffersRegistrationUntilDoNotShowAgain()
        {
            var (app, _) = SignedIn(fixture);
            NorteZa.Tests.Cart.CartSteps.FillCart();
            var detail = ItemDetailTests.OpenFromSearch(app, "green tea", "P412");
            // Taps add and waits until the cart holds qty units of P412. qty counts the taps, so
            // it matches the offer's round. Returns the newest registration offer popup, or null
            // when none was shown.
            NexusRegistrationNotification Add(int qty)
            {
                Run(detail.AddItemCommand);
                Assert.True(AppFixture.WaitFor(() => ItemDetailTests.CartQty("P412") == qty));
                return FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.OfType<NexusRegistrationNotification>().LastOrDefault());
            }
            // Presses the popup's real button whose Command is the chosen one, which also checks
            // the binding. Single fails if no button, or more than one, is bound to that command.
            // Then the test waits until the popup has closed.
            void Tap(NexusRegistrationNotification popup, Func<NexusRegistrationNotificationViewModel, ICommand> bound)
            {
                // The user taps once the "added to cart" toast above the popup has closed itself.
                Assert.True(AppFixture.WaitFor(() => !PopupNavigation.Instance.PopupStack.OfType<NotificationPopup>().Any()), "toast closed");
                FormsHost.Invoke(() =>
                {
                    var command = bound((NexusRegistrationNotificationViewModel)popup.BindingContext);
                    // Buttons is lazy, so its tree walk runs here inside Invoke, on the main
                    // thread.
                    var button = Buttons(popup).Single(b => b.Command == command);
                    button.Command.Execute(button.CommandParameter);
                });
                Assert.True(AppFixture.WaitFor(() => !PopupNavigation.Instance.PopupStack.OfType<NexusRegistrationNotification>().Any()));
            }

            var first = Add(1);
            Assert.NotNull(first);
            // The first offer has no do-not-show checkbox.
            Assert.False(FormsHost.Invoke(() => ((NexusRegistrationNotificationViewModel)first.BindingContext).ShowCheckBox));
            // Confirm opens the info page. Popping it returns to the same detail page for the next
            // add.
            Tap(first, vm => vm.ClickConfirmCommand);
            Page<NexusRegistrationInfo, NexusRegistrationInfoViewModel>(app);
            Navigate(n => n.PopAsync());
            Page<ItemsDetailPage, ItemsDetailViewModel>(app);

            // Cancel alone, without the checkbox, must leave NexusMessageDoNotShow false.
            Tap(Add(2), vm => vm.ClickCancelCommand);
            Assert.False(AppSettings.NexusMessageDoNotShow);

            var third = Add(3);
            Assert.True(FormsHost.Invoke(() => ((NexusRegistrationNotificationViewModel)third.BindingContext).ShowCheckBox));
            FormsHost.Invoke(() =>
            {
                // The checkbox is toggled by running its single tap gesture command, as a tap
                // would; Single fails if there are zero or several.
                var box = NorteZa.Tests.Menu.MenuTests.Find<Plugin.InputKit.Shared.Controls.CheckBox>(third);
                box.GestureRecognizers.OfType<Xamarin.Forms.TapGestureRecognizer>().Single().Command.Execute(null);
            });
            Tap(third, vm => vm.ClickCancelCommand);
            Assert.True(AppSettings.NexusMessageDoNotShow);

            // After do-not-show plus cancel, a fourth add raises no offer, and LastOrDefault
            // yields null.
            Assert.Null(Add(4));
            Page<ItemsDetailPage, ItemsDetailViewModel>(app);
        }

        /// <summary>
        /// Depth-first walk over logical children that yields the root first when it is a Button.
        /// For example, a popup holding a grid with two buttons yields them in tree order. It must
        /// be enumerated on the main thread.
        /// </summary>
        private static IEnumerable<Xamarin.Forms.Button> Buttons(Xamarin.Forms.Element root)
        {
            return (root is Xamarin.Forms.Button button ? new[] { button } : Enumerable.Empty<Xamarin.Forms.Button>())
                .Concat(((Xamarin.Forms.IElementController)root).LogicalChildren.SelectMany(Buttons));
        }
    }
}
