/*
 * Drives the app end to end through session events: restarting as a signed-in customer or as a
 * guest, a guest asked to log in, logout, an accepted update prompt, the hourly code request
 * limit, notification detail and row actions, and the premium banner. Each test calls view models
 * and commands on the Forms thread through FormsHost and the UserSteps helpers, then polls with
 * AppFixture.WaitFor until the expected page, popup or setting shows up. Server data lives in
 * fixture.State, and the tests take its Sync lock whenever they change it or resolve a session.
 * Persisted state is read through the static Settings, which outlives each restart made with
 * fixture.Start.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using DLToolkit.Forms.Controls;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Menu.View;
using NorteZa.Menu.ViewModel;
using NorteZa.Onboarding.View;
using NorteZa.PartialViews.Popups.GuestUserPopups;
using NorteZa.PartialViews.Popups.NotificationPopups;
using NorteZa.PartialViews.Popups.PremiumCustomerPopups;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.View;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Notification.View;
using NorteZa.UserModule.Notification.ViewModel;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.User.UserSteps;
using Settings = NorteZa.Helpers.Settings.Settings;

namespace NorteZa.Tests.User
{
    /// <summary>
    /// Sharing the "app" collection gives every class in it the same AppFixture and keeps xUnit
    /// from running them in parallel, since they all drive one app host and one set of Settings.
    /// </summary>
    [Collection("app")]
    public class SessionTests
    {
        /// <summary>
        /// Supplied by xUnit through the constructor; the same instance serves every test in the
        /// collection.
        /// </summary>
        private readonly AppFixture fixture;

        public SessionTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SignedInCustomerRestartsThroughTheProgressPageToHome()
        {
            // The sign-in leaves an access token in Settings, and the restart below reuses it.
            var (_, user) = SignInToHome(fixture);
            // Start builds a new App without resetting Settings, so this start sees the saved
            // session and is not a first run.
            var app = fixture.Start();
            // The progress page must come first; waiting for home alone would also pass if the
            // start skipped it.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ProgressIndicatorPage));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage));
            lock (fixture.State.Sync)
            {
                // Resolve maps the saved token to a server session; with ?. an unknown token gives
                // null, which fails the equality check instead of throwing.
                Assert.Equal(user.Id, fixture.State.Resolve(Settings.CurrentAccessToken)?.UserId);
            }
        }

        [Fact]
        public void GuestRestartEndsTheGuestSessionAtSignIn()
        {
            var app = StartAtSignIn(fixture);
            // Guest sign-in runs the guest command directly, with no phone number or code.
            Run(Vm<SignInPhonenumViewModel>(app).CommandSignInGuestBtnClicked);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is DeliveryPickupPage));

            // Restart over the guest session left by the sign-in above.
            app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ProgressIndicatorPage));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            // A guest session is not carried over: the token is emptied and isSignout is set,
            // which is why this restart ends at sign-in rather than home.
            Assert.True(string.IsNullOrEmpty(Settings.CurrentAccessToken));
            Assert.True(Settings.isSignout);
        }

        [Fact]
        public void GuestOpeningProfileIsAskedToLogInAndConfirmingOpensSignIn()
        {
            var app = StartAtSignIn(fixture);
            Run(Vm<SignInPhonenumViewModel>(app).CommandSignInGuestBtnClicked);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is DeliveryPickupPage));
            // The hamburger view is built on the Forms thread only to get its view model from
            // BindingContext; it is never navigated to.
            var menu = FormsHost.Invoke(() => (HamburgerViewModel)new HamburgerView().BindingContext);
            // LeftCommand fills SideBarItems; a Login entry is what this test expects a guest to
            // see, and waiting for it makes sure the list has loaded.
            Run(menu.LeftCommand);
            Assert.True(AppFixture.WaitFor(() => menu.SideBarItems != null && menu.SideBarItems.Any(i => i.Title == "Login")));
            // Single throws if there are zero or several entries titled "Profile Information".
            var profile = FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == "Profile Information"));
            Run(menu.MenuItemSelectedCommand, profile);

            Assert.True(AppFixture.WaitFor(() => Popup<GuestUserConfirmPopup>() != null));
            // The popup opens over the current page; no navigation happens before the user
            // answers.
            Assert.True(AppFixture.CurrentPage(app) is DeliveryPickupPage);
            // ICommandRepeatYes is the popup's confirm answer.
            Run(((GuestUserConfirmViewModel)Popup<GuestUserConfirmPopup>().BindingContext).ICommandRepeatYes);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            // Confirming closes the popup as well as opening sign-in.
            Assert.Null(Popup<GuestUserConfirmPopup>());
        }

        [Fact]
        public void LogoutClearsTheSessionAndTheNextStartShowsOnboarding()
        {
            var (app, _) = SignInToHome(fixture);
            var menu = FormsHost.Invoke(() => (HamburgerViewModel)new HamburgerView().BindingContext);
            Run(menu.LeftCommand);
            // Waits for the Logout entry, which a signed-in customer's menu holds instead of
            // Login.
            Assert.True(AppFixture.WaitFor(() => menu.SideBarItems != null && menu.SideBarItems.Any(i => i.Title == "Logout")));
            var logout = FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == "Logout"));
            // Clearing the dialog log means the Contains check below only sees dialogs raised by
            // this logout.
            UserDialogs.ClearLog();
            // Queues a yes as the answer to the next confirm dialog, the logout confirmation.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            Run(menu.MenuItemSelectedCommand, logout);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            Assert.Contains(UserDialogs.Log, d => d.Kind == "confirm" && d.Title == "Logout");
            Assert.True(string.IsNullOrEmpty(Settings.CurrentAccessToken));
            Assert.True(string.IsNullOrEmpty(Settings.currentRefreshToken));
            // Logout leaves a single page on the navigation stack, so no earlier page can be
            // reached with back.
            Assert.True(AppFixture.WaitFor(() => app.MainPage.Navigation.NavigationStack.Count == 1));

            app = fixture.Start();
            // Unlike the guest restart, which lands on sign-in, a start after logout is treated as
            // a first run and opens onboarding.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
        }

        [Fact]
        public void AcceptedUpdateOpensTheStoreAndClearsTheSessionBackToOnboarding()
        {
            SignInToHome(fixture);
            // Takes the first valueList entry of the client setting whose type is
            // "AppVesrionInfo". JsonObject is a reference, so writing to it changes what the
            // server returns on later requests.
            var version = (JsonObject)fixture.State.Catalog.ClientSettings.First(s => RentenorApi.J.Str(s, "type") == "AppVesrionInfo")["valueList"][0];
            // The finally block restores the version even if an assertion fails, so later tests in
            // the shared fixture see the normal value again.
            try
            {
                lock (fixture.State.Sync)
                {
                    // Setting the server's version to 1.7.0 (restored to 1.6.1 below) is what
                    // makes this start raise the update prompt.
                    version["CurrentAndriodVersion"] = "1.7.0";
                }
                // The log is cleared, one yes is queued for the update confirmation, and the
                // opened-URI list is emptied, so each check below only sees this start.
                UserDialogs.ClearLog();
                UserDialogs.ConfirmAnswers.Enqueue(true);
                Launcher.ClearOpenedUris();
                var app = fixture.Start();
                // Accepting the prompt opens the store page through Launcher, which records the
                // URI instead of leaving the process.
                Assert.True(AppFixture.WaitFor(() => Launcher.OpenedUris.Contains("market://details?id=com.eltetia.norteza")));
                Assert.Contains(UserDialogs.Log, d => d.Kind == "confirm" && d.Title == "Stay Up-to-date");
                // Accepting the update also ends the session: tokens are cleared and isSignout
                // set, and onboarding shows.
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
                Assert.True(string.IsNullOrEmpty(Settings.CurrentAccessToken));
                Assert.True(string.IsNullOrEmpty(Settings.currentRefreshToken));
                Assert.True(Settings.isSignout);
                // The start's progress page still finishes; with no session it leaves for sign-in.
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    // Restored under the same lock used to change it.
                    version["CurrentAndriodVersion"] = "1.6.1";
                }
            }
        }

        [Fact]
        public void TooManyCodeRequestsShowTheRequestLimitPopup()
        {
            var app = StartAtSignIn(fixture);
            var phone = NewPhone();
            // One entry per allowed request is added for this number, all sent now, so the next
            // request is one over the limit. With a limit of 3 the keys are "used-" + phone + 0, 1
            // and 2.
            lock (fixture.State.Sync)
            {
                for (int i = 0; i < fixture.State.Catalog.Settings.OtpMaxRequestsPerHour; i++)
                {
                    // The phone is part of each key and of the "+94" target, so other tests'
                    // numbers never count toward this limit.
                    fixture.State.Otps["used-" + phone + i] = new RentenorApi.Otp { CorrelationId = "used-" + phone + i, Purpose = "phone", Target = "+94" + phone, SentOn = DateTime.UtcNow };
                }
            }
            var vm = Vm<SignInPhonenumViewModel>(app);
            FormsHost.Invoke(() => vm.MobileNoEntryValues = phone);
            // Sign-in first shows the number confirmation popup; the code is only requested after
            // confirming.
            Run(vm.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => Popup<PhoneNumberConfirmationPopup>() != null));
            // Member reads the command by reflection, as the popup's view model class is internal.
            Run(Member<System.Windows.Input.ICommand>(Popup<PhoneNumberConfirmationPopup>().BindingContext, "ICommandRepeatYes"));
            // The limit popup appears instead of the code page, and the page stays on phone-number
            // entry.
            Assert.True(AppFixture.WaitFor(() => Popup<OTPRequestValidationPopup>() != null));
            Assert.True(AppFixture.CurrentPage(app) is SignInPhonenumPage);
            // IsClick is expected to be false again once the request is refused.
            Assert.False(FormsHost.Invoke(() => vm.IsClick));
            // The limit popup is removed here so it does not stay on the shared popup stack for
            // the next test.
            ClearPopups();
        }

        [Fact]
        public void NotificationDetailShowsTheNotificationAndVisitOpensItsLinkInTheBrowser()
        {
            var (app, user) = SignInToHome(fixture);
            var link = "https://deals.example.lk/weekend";
            lock (fixture.State.Sync)
            {
                // Notify adds a notification for the user; the last one in the user's list is then
                // given a link and marked external.
                fixture.State.Notify(user.Id, "Promotion", "Weekend offer", "Half price on fruit this weekend.");
                // Last() relies on Notify appending to the end of the user's list.
                var sent = fixture.State.Notifications[user.Id].Last();
                sent["redirectUrl"] = link;
                sent["isExternalPage"] = true;
            }
            var (page, home) = NotificationsTab(app);
            // The list loads after the tab is chosen, so the header is waited for before the item
            // is read.
            Assert.True(AppFixture.WaitFor(() => home.NotificationList.Any(n => n.notificationHeader == "Weekend offer")));
            var item = FormsHost.Invoke(() => home.NotificationList.First(n => n.notificationHeader == "Weekend offer"));
            // The row is tapped through its view in the FlowListView rather than by running a
            // command, as a user would tap it.
            Home.HomeSteps.Tap(Home.HomeSteps.ItemView(page.FindByName<FlowListView>("stackView"), item));

            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is NotificationDetailPage));
            var detail = Vm<NotificationDetailPageViewModel>(app);
            // The detail view model fills its fields after the page opens, so the message is
            // waited for.
            Assert.True(AppFixture.WaitFor(() => detail.message == "Half price on fruit this weekend."));
            Assert.Equal("Promotion", FormsHost.Invoke(() => detail.title));
            // Because isExternalPage was set, the visit button shows and the external-link icon is
            // used.
            Assert.True(FormsHost.Invoke(() => detail.IsDisplayVisitButton));
            Assert.Equal("external_link.png", FormsHost.Invoke(() => detail.IconName));

            // Emptying the recorded URIs means the check below can only match the visit just made.
            Browser.ClearOpenedUris();
            Run(detail.clickVisitCommand);
            // Allows up to 5 seconds for the browser call.
            Assert.True(AppFixture.WaitFor(() => Browser.OpenedUris.Contains(link), 5));
        }

        /// <summary>The home page on its notifications tab, chosen on the tab view.</summary>
        private static (HomaMaincategoryPage, HomaMaincategoryViewModel) NotificationsTab(App app)
        {
            // The cast throws if the current page is not the home page, so callers must already be
            // home.
            var page = (HomaMaincategoryPage)AppFixture.CurrentPage(app);
            // The tab is chosen by setting SelectedIndex to the enum value of the notifications
            // tab.
            FormsHost.Invoke(() => page.FindByName<SfTabView>("mainTabViewOfPage").SelectedIndex = (int)HomeCategoryTabSwitcher.Notifications);
            return (page, Vm<HomaMaincategoryViewModel>(app));
        }

        /// <summary>A press on the menu button of the notification's row.</summary>
        private static void RowMenu(HomaMaincategoryPage page, NorteZa.HomeModule.HomePage.Model.NotificationDataResult item)
        {
            // Finds the row's view for the given item in the notification list.
            var row = Home.HomeSteps.ItemView(page.FindByName<FlowListView>("stackView"), item);
            FormsHost.Invoke(() =>
            {
                // Runs the first ImageButton's command with its own parameter, as a tap on that
                // button would.
                var button = Menu.MenuTests.Find<Xamarin.Forms.ImageButton>(row);
                button.Command.Execute(button.CommandParameter);
            });
        }

        [Fact]
        public void TheRowMenuOpensTheActionPopupThatMarksANotificationReadOrDeletesIt()
        {
            var (app, user) = SignInToHome(fixture);
            lock (fixture.State.Sync)
            {
                // Both headers end in " me", which lets the wait below count exactly these two
                // among any others the user has.
                fixture.State.Notify(user.Id, "Promotion", "Read me", "First.");
                fixture.State.Notify(user.Id, "Promotion", "Delete me", "Second.");
            }
            var (page, home) = NotificationsTab(app);
            Assert.True(AppFixture.WaitFor(() => home.NotificationList.Count(n => n.notificationHeader.EndsWith(" me")) == 2));
            var read = FormsHost.Invoke(() => home.NotificationList.First(n => n.notificationHeader == "Read me"));
            var gone = FormsHost.Invoke(() => home.NotificationList.First(n => n.notificationHeader == "Delete me"));

            RowMenu(page, read);
            Assert.True(AppFixture.WaitFor(() => Popup<NotificationActionPopup>() != null));
            // Marking read is run from the action popup that the row menu opened.
            Run(Member<System.Windows.Input.ICommand>(Popup<NotificationActionPopup>().BindingContext, "ClickMarkasReadCommand"));
            // A read item gets IsSelected set and the popup closes.
            Assert.True(AppFixture.WaitFor(() => read.IsSelected && Popup<NotificationActionPopup>() == null));
            // Marking read keeps the item in the list; only delete removes it.
            Assert.Contains(read, FormsHost.Invoke(() => home.NotificationList.ToList()));

            RowMenu(page, gone);
            Assert.True(AppFixture.WaitFor(() => Popup<NotificationActionPopup>() != null));
            Run(Member<System.Windows.Input.ICommand>(Popup<NotificationActionPopup>().BindingContext, "ClickDeleteCommand"));
            // Delete removes the item from the list itself, not just its selection.
            Assert.True(AppFixture.WaitFor(() => !home.NotificationList.Contains(gone)));
            // A deleted item is never marked read.
            Assert.False(gone.IsSelected);
        }

        [Fact]
        public void APremiumCustomersFirstSignInShowsThePremiumBannerOnce()
        {
            var phone = NewPhone();
            var user = ReturningCustomer(fixture, phone);
            lock (fixture.State.Sync)
            {
                // A delivered order with a total of 60000 on the account is what this test relies
                // on for the customer to count as premium at sign-in.
                fixture.State.Orders["P-" + phone] = new RentenorApi.Order { OrderNo = "P-" + phone, UserId = user.Id, Status = "Delivered", Total = 60000 };
            }
            var app = StartAtSignIn(fixture);
            EnterCode(AskForCode(app, phone), fixture.State.LastMessageTo("+94" + phone).Code);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage));
            Assert.True(AppFixture.WaitFor(() => Popup<PremiumCustomerBanner>() != null));
            // IsFirstPremiumLogin stays true while the banner is shown.
            Assert.True(Settings.IsFirstPremiumLogin);
            Run(Member<System.Windows.Input.ICommand>(Popup<PremiumCustomerBanner>().BindingContext, "CloseCommand"));
            // Closing the banner clears the flag, which is what keeps it from showing again.
            Assert.True(AppFixture.WaitFor(() => Popup<PremiumCustomerBanner>() == null && !Settings.IsFirstPremiumLogin));

            // Home again: no banner.
            FormsHost.Invoke(() => { _ = NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.NavigationServices.INavigationService>().NavigateToAsync<HomaMaincategoryViewModel>(); });
            // A fixed pause gives the banner time to appear if it were going to; WaitFor cannot
            // prove something stays absent.
            System.Threading.Thread.Sleep(1000);
            Assert.Null(Popup<PremiumCustomerBanner>());
        }
    }
}
