/*
 * Checks that menu items and the catalogues page open web views on the expected server pages, and
 * that the server answers those addresses. Address builds the expected URL from an environment
 * variable. Loaded reads the URL that the page's WebView holds and fetches it. Menu opens the side
 * bar through a new HamburgerViewModel and picks an item by title. LiquorTests reuses Address and
 * Loaded.
 */
using System;
using System.Linq;
using System.Net.Http;
using NorteZa.HomeModule.CataloguesAndDealsPage.View;
using NorteZa.HomeModule.CataloguesAndDealsPage.ViewModel;
using NorteZa.HomeModule.MenuWebPage.View;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.Menu.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    [Collection("app")]
    public class WebPageTests
    {
        private readonly AppFixture fixture;

        public WebPageTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        public static string Address(string page)
        {
            // The variable must be set; trimming a trailing slash means a base ending in "/" still
            // gives a single slash before "pages".
            return Environment.GetEnvironmentVariable("RENTENOR_API_URL").TrimEnd('/') + "/pages/" + page;
        }

        /// <summary>The address the page's web view loads, and that the server answers it.</summary>
        public static string Loaded(Page page)
        {
            var url = FormsHost.Invoke(() =>
            {
                var content = ((ContentPage)page).Content;
                // The WebView is either the page's whole content or the first WebView child of a
                // StackLayout; any other layout fails the cast.
                var web = content as WebView ?? ((StackLayout)content).Children.OfType<WebView>().First();
                // A source that is not a UrlWebViewSource gives null.
                return (web.Source as UrlWebViewSource)?.Url;
            });
            using (var http = new HttpClient())
            {
                // Passing url as the message shows the failing address when the status is not a
                // success.
                Assert.True(http.GetAsync(url).GetAwaiter().GetResult().IsSuccessStatusCode, url);
            }
            return url;
        }

        private static void Menu(string title)
        {
            // A new HamburgerViewModel is built on each call, so each menu action starts from a
            // fresh side bar.
            var menu = FormsHost.Invoke(() => new HamburgerViewModel());
            HomeSteps.Run(menu.OpenMasterViewCommand);
            var item = FormsHost.Invoke(() => menu.SideBarItems.First(i => i.Title == title));
            HomeSteps.Run(menu.MenuItemSelectedCommand, item);
        }

        [Fact]
        public void MenuWebPagesLoadTheAddressesTheClientSettingsGive()
        {
            var app = HomeSteps.Home(fixture);

            Menu("Terms & Conditions");
            var page = HomeSteps.WaitPage<MenuWebPage>(app);
            var vm = HomeSteps.Vm<MenuWebPageViewModel>(page);
            Assert.True(AppFixture.WaitFor(() => vm.Html != null));
            Assert.Equal("Terms and Conditions", FormsHost.Invoke(() => vm.Title));
            Assert.Equal(Address("terms"), Loaded(page));

            Menu("Privacy Policy");
            // Both pages are MenuWebPage, so the wait also needs an instance other than the terms
            // page.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is MenuWebPage p && p != page));
            var privacy = AppFixture.CurrentPage(app);
            Assert.True(AppFixture.WaitFor(() => ((MenuWebPageViewModel)privacy.BindingContext).Html != null));
            Assert.Equal(Address("privacy-policy"), Loaded(privacy));
        }

        [Fact]
        public void CataloguesAndDealsOpensTheCatalogueInItsWebPage()
        {
            var app = HomeSteps.Home(fixture);

            Menu("Catalogues & Deals");
            var list = HomeSteps.Vm<CataloguesAndDealsPageViewModel>(HomeSteps.WaitPage<CataloguesAndDealsPage>(app));
            HomeSteps.Run(list.CommandDisplayCatalogueClicked);
            var page = HomeSteps.WaitPage<CataloguesAndDealsWebViewPage>(app);
            // The catalogue page's Html must be set before its web view's address is read and
            // fetched.
            Assert.True(AppFixture.WaitFor(() => ((CataloguesAndDealsWebViewPageViewModel)page.BindingContext).Html != null));
            Assert.Equal(Address("deals-catalogue"), Loaded(page));
        }
    }
}
