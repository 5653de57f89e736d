using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.AvailabilityChecker.View;
using NorteZa.HomeModule.HomePage.View;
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

        /// <summary>Signs in, opens utility payments (the home tile's way) and returns its hamburger's view model.</summary>
        private (App App, HamburgerViewModel Menu) OpenPageWithMenu(string digits)
        {
            var app = digits == null ? SignInSteps.StartAsGuest(fixture) : SignInSteps.StartSignedIn(fixture, digits);
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0), "no popups left");
            var page = SignInSteps.Open<UtilityPaymentsViewModel, UtilityPaymentsPage>(app);
            var menu = FormsHost.Invoke(() => (HamburgerViewModel)Find<HamburgerView>(page).BindingContext);
            return (app, menu);
        }

        private static void OpenMenu(HamburgerViewModel menu)
        {
            SignInSteps.Run(menu.OpenMasterViewCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is MasterMenuSliderView), "menu open");
        }

        [Fact]
        public void SideMenuOpensWithTheSignedInItemsAndCloses()
        {
            var (app, menu) = OpenPageWithMenu("771000101");

            OpenMenu(menu);
            var titles = FormsHost.Invoke(() => menu.SideBarItems.Select(i => i.Title).ToList());
            Assert.Equal(MasterMenuSliderView.Instance.BindingContext, menu);
            Assert.Contains("Profile Information", titles);
            Assert.Contains("Contact Us", titles);
            Assert.Equal("Logout", titles.Last());
            Assert.Equal(NorteZa.Helpers.Settings.Settings.IsAvailibiltyCheckerAvailable, titles.Contains("Check Product Availability"));

            SignInSteps.Run(menu.CloseMasterViewCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0), "menu closed");
            Assert.IsType<UtilityPaymentsPage>(AppFixture.CurrentPage(app));
        }

        [Fact]
        public void EachMenuItemOpensItsPageAndLogoutSignsOut()
        {
            var (app, menu) = OpenPageWithMenu("771000102");
            NorteZa.Helpers.Settings.Settings.IsAvailibiltyCheckerAvailable = true;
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
                var before = FormsHost.Invoke(() => app.MainPage.Navigation.NavigationStack.Count);
                OpenMenu(menu);
                var item = FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == title));
                FormsHost.Invoke(() => menu.MenuItemSelectedCommand.Execute(item));
                Assert.True(AppFixture.WaitFor(() => pageType.IsInstanceOfType(AppFixture.CurrentPage(app))
                    && app.MainPage.Navigation.NavigationStack.Count == before + 1), title + " opens " + pageType.Name);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
                if (webTitles.TryGetValue(title, out var expectedWeb))
                {
                    var web = FormsHost.Invoke(() => (MenuWebPageViewModel)AppFixture.CurrentPage(app).BindingContext);
                    Assert.True(AppFixture.WaitFor(() => web.Title == expectedWeb.Title && web.Html != null && web.Html.EndsWith(expectedWeb.Address)), title + " address");
                }
                FormsHost.Invoke(() => app.MainPage.Navigation.PopAsync(false));
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is UtilityPaymentsPage), "back from " + title);
            }

            UserDialogs.ConfirmAnswers.Enqueue(true);
            OpenMenu(menu);
            var logout = FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == "Logout"));
            FormsHost.Invoke(() => menu.MenuItemSelectedCommand.Execute(logout));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage
                && app.MainPage.Navigation.NavigationStack.Count == 1), "signed out");
            Assert.True(NorteZa.Helpers.Settings.Settings.isSignout);
            Assert.Equal(string.Empty, NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
        }

        [Fact]
        public void GuestGetsLoginItemAndTheSignInPromptForAccountPages()
        {
            var (app, menu) = OpenPageWithMenu(null);
            OpenMenu(menu);
            Assert.Equal("Login", FormsHost.Invoke(() => menu.SideBarItems.Last().Title));

            foreach (var title in new[] { "Contact Us", "Profile Information" })
            {
                var item = FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == title));
                FormsHost.Invoke(() => menu.MenuItemSelectedCommand.Execute(item));
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NorteZa.PartialViews.Popups.GuestUserPopups.GuestUserConfirmPopup), title + " prompt");
                Assert.IsType<UtilityPaymentsPage>(AppFixture.CurrentPage(app));
                FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
                OpenMenu(menu);
            }
            SignInSteps.Run(menu.CloseMasterViewCommand);
        }

        [Fact]
        public void AnsweringNoToLogoutKeepsTheSession()
        {
            var (app, menu) = OpenPageWithMenu("771000103");
            var token = NorteZa.Helpers.Settings.Settings.CurrentAccessToken;
            while (UserDialogs.ConfirmAnswers.TryDequeue(out _))
            {
            }
            UserDialogs.ConfirmAnswers.Enqueue(false);
            UserDialogs.ClearLog();
            OpenMenu(menu);
            var logout = FormsHost.Invoke(() => menu.SideBarItems.Single(i => i.Title == "Logout"));
            FormsHost.Invoke(() => menu.MenuItemSelectedCommand.Execute(logout));

            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "confirm" && d.Title == "Logout")), "confirm asked");
            System.Threading.Thread.Sleep(300);
            Assert.IsType<UtilityPaymentsPage>(AppFixture.CurrentPage(app));
            Assert.Equal(token, NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }
    }
}