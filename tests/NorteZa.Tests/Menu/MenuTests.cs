/*
 * Tests of the side menu opened from the hamburger on a utility payments category page. They cover
 * the items a customer and a guest see, the page each item pushes, and logout with yes and no
 * answers. OpenPageWithMenu starts the app, taps home's first utility tile and stores the page's
 * hamburger in a field. OpenMenu then taps that hamburger, and Choose taps a row in the open menu.
 * Find is a depth-first search over logical children, which NexusRegistrationTests also uses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.AvailabilityChecker.View;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.MenuWebPage.View;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.Menu.View;
using NorteZa.Menu.ViewModel;
using NorteZa.NexusModule.NexusRegistration.View;
using NorteZa.UserModule.Profile.View;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.View;
using NorteZa.UtilityModule.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Menu
{
    [Collection("app")]
    public class MenuTests
    {
        private readonly AppFixture fixture;

        public MenuTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>The first view of type T inside an element (logical children, depth first).</summary>
        public static T Find<T>(Element root) where T : Element
        {
            if (root is T found)
            {
                return found;
            }
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                var inner = Find<T>(child);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        /// <summary>
        /// Set by OpenPageWithMenu, so OpenMenu works only after it. xUnit makes a new class
        /// instance for each test, so the field is never shared between tests.
        /// </summary>
        private HamburgerView hamburger;

        /// <summary>Signs in (or goes on as a guest), taps home's first utility tile and returns the hamburger's view model of the category page it opens.</summary>
        private (App App, HamburgerViewModel Menu) OpenPageWithMenu(bool signedIn)
        {
            var app = signedIn ? Home.HomeSteps.StartAsCustomer(fixture) : Home.HomeSteps.StartAsGuest(fixture);
            // Popups raised at start are removed. The pop is not awaited, so the next line waits
            // for an empty stack.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0), "no popups left");
            var home = Home.HomeSteps.WaitPage<HomaMaincategoryPage>(app);
            var vm = Home.HomeSteps.Vm<HomaMaincategoryViewModel>(home);
            Assert.True(AppFixture.WaitFor(() => vm.UtilityPayments.Count > 0), "utility tiles");
            // Taps the rendered view of the first tile inside the repeater named utilityRepeater.
            Home.HomeSteps.Tap(Home.HomeSteps.ItemView(home.FindByName<UXDivers.Grial.Repeater>("utilityRepeater"), FormsHost.Invoke(() => vm.UtilityPayments[0])));
            var page = Home.HomeSteps.WaitPage<UtilityPaymentsDetailsPage>(app);
            hamburger = FormsHost.Invoke(() => Find<HamburgerView>(page));
            return (app, FormsHost.Invoke(() => (HamburgerViewModel)hamburger.BindingContext));
        }

        private void OpenMenu()
        {
            Home.HomeSteps.Tap(hamburger);
            // The menu is a popup, so it is open once a MasterMenuSliderView is on top of the
            // popup stack.
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is MasterMenuSliderView), "menu open");
        }

        /// <summary>Taps the open menu's row of the item with the title.</summary>
        private static void Choose(HamburgerViewModel menu, string title)
        {
            // Rows are found in the list inside the static menu instance. Single fails when the
            // title is missing or appears twice.
            Home.HomeSteps.TapRow(Find<DLToolkit.Forms.Controls.FlowListView>(MasterMenuSliderView.Instance), FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == title)));
        }

        [Fact]
        public void SideMenuOpensWithTheSignedInItemsAndCloses()
        {
            var (app, menu) = OpenPageWithMenu(true);

            OpenMenu();
            var titles = FormsHost.Invoke(() => menu.SideBarItems.Select(i => i.Title).ToList());
            // The open menu must be bound to the same view model the hamburger uses.
            Assert.Equal(MasterMenuSliderView.Instance.BindingContext, menu);
            Assert.Contains("Profile Information", titles);
            Assert.Contains("Contact Us", titles);
            Assert.Equal("Logout", titles.Last());
            // The availability item is listed exactly when IsAvailibiltyCheckerAvailable is set.
            Assert.Equal(NorteZa.Helpers.Settings.Settings.IsAvailibiltyCheckerAvailable, titles.Contains("Check Product Availability"));

            SignInSteps.Run(menu.CloseMasterViewCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0), "menu closed");
            Assert.IsType<UtilityPaymentsDetailsPage>(AppFixture.CurrentPage(app));
        }

        [Fact]
        public void EachMenuItemOpensItsPageAndLogoutSignsOut()
        {
            var (app, menu) = OpenPageWithMenu(true);
            // The setting is turned on so that the availability item is among those the loop
            // chooses.
            NorteZa.Helpers.Settings.Settings.IsAvailibiltyCheckerAvailable = true;
            // Each title is paired with the page type it must push. Both web items push a
            // MenuWebPage, and webTitles tells them apart by title and address suffix.
            var expected = new List<(string Title, System.Type Page)>
            {
                ("Profile Information", typeof(ProfileUpdatePage)),
                ("Utility Payments", typeof(UtilityPaymentsPage)),
                ("Check Product Availability", typeof(AvailabilityHomeView)),
                ("Nexus Registration", typeof(NexusRegistrationInfo)),
                ("Contact Us", typeof(ContactUsView)),
                ("Terms & Conditions", typeof(MenuWebPage)),
                ("Help Me Navigate", typeof(MenuWebPage)),
                ("Home", typeof(HomaMaincategoryPage)),
            };
            var webTitles = new Dictionary<string, (string Title, string Address)>
            {
                ["Terms & Conditions"] = ("Terms and Conditions", "pages/terms"),
                ["Help Me Navigate"] = ("User Guide", "pages/user-guide"),
            };
            foreach (var (title, pageType) in expected)
            {
                // Each item must push exactly one page: a stack of 2 must become 3.
                var before = FormsHost.Invoke(() => app.MainPage.Navigation.NavigationStack.Count);
                OpenMenu();
                Choose(menu, title);
                Assert.True(AppFixture.WaitFor(() => pageType.IsInstanceOfType(AppFixture.CurrentPage(app))
                    && app.MainPage.Navigation.NavigationStack.Count == before + 1), title + " opens " + pageType.Name);
                // Choosing an item must also close the menu popup.
                Assert.Empty(PopupNavigation.Instance.PopupStack);
                if (webTitles.TryGetValue(title, out var expectedWeb))
                {
                    var web = FormsHost.Invoke(() => (MenuWebPageViewModel)AppFixture.CurrentPage(app).BindingContext);
                    // For example, "Terms & Conditions" must show the title "Terms and Conditions"
                    // and Html ending in "pages/terms".
                    Assert.True(AppFixture.WaitFor(() => web.Title == expectedWeb.Title && web.Html != null && web.Html.EndsWith(expectedWeb.Address)), title + " address");
                }
                // The page is popped without animation, so each item starts from the same utility
                // page and stack count.
                FormsHost.Invoke(() => app.MainPage.Navigation.PopAsync(false));
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is UtilityPaymentsDetailsPage), "back from " + title);
            }

            // The queued answer is the reply to the logout confirmation.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            OpenMenu();
            Choose(menu, "Logout");
            // Signed out means the sign-in page is the only page on the stack.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage
                && app.MainPage.Navigation.NavigationStack.Count == 1), "signed out");
            Assert.True(NorteZa.Helpers.Settings.Settings.isSignout);
            Assert.Equal(string.Empty, NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
        }

        [Fact]
        public void GuestGetsLoginItemAndTheSignInPromptForAccountPages()
        {
            var (app, menu) = OpenPageWithMenu(false);
            OpenMenu();
            Assert.Equal("Login", FormsHost.Invoke(() => menu.SideBarItems.Last().Title));

            // For a guest, each account item raises the guest prompt and leaves the page
            // unchanged. Popping all popups also closes the menu, so it is reopened for the next
            // title.
            foreach (var title in new[] { "Contact Us", "Profile Information" })
            {
                Choose(menu, title);
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NorteZa.PartialViews.Popups.GuestUserPopups.GuestUserConfirmPopup), title + " prompt");
                Assert.IsType<UtilityPaymentsDetailsPage>(AppFixture.CurrentPage(app));
                FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
                OpenMenu();
            }
            SignInSteps.Run(menu.CloseMasterViewCommand);
        }

        [Fact]
        public void AnsweringNoToLogoutKeepsTheSession()
        {
            var (app, menu) = OpenPageWithMenu(true);
            var token = NorteZa.Helpers.Settings.Settings.CurrentAccessToken;
            // Answers left in the queue by earlier tests are drained, so the false below is the
            // reply actually used.
            while (UserDialogs.ConfirmAnswers.TryDequeue(out _))
            {
            }
            UserDialogs.ConfirmAnswers.Enqueue(false);
            UserDialogs.ClearLog();
            OpenMenu();
            Choose(menu, "Logout");

            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "confirm" && d.Title == "Logout")), "confirm asked");
            // The pause gives any navigation that a wrong answer would cause time to happen before
            // the page and token are checked.
            System.Threading.Thread.Sleep(300);
            Assert.IsType<UtilityPaymentsDetailsPage>(AppFixture.CurrentPage(app));
            Assert.Equal(token, NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }
    }
}
