using System.Collections.Generic;
using System.Linq;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.AvailabilityChecker.View;
using NorteZa.AvailabilityChecker.ViewModel;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Loyalty.SignInSteps;

namespace NorteZa.Tests.Availability
{
    /// <summary>
    /// Joins the collection that AppCollection defines, so this class shares the single AppFixture
    /// with the other classes in that collection, and with it one server and one Forms main thread;
    /// the assembly attribute in AppFixture keeps the tests from running in parallel.
    /// </summary>
    [Collection("app")]
    public class AvailabilityCheckerTests
    {
        private readonly AppFixture fixture;

        public AvailabilityCheckerTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Gets a signed-in App from SignedIn and leaves it on the checker's home with its
        /// categories loaded, handing out that home's view model for later commands. The two
        /// service lists are cleared on the main thread before navigating; the null-conditional
        /// calls leave a list that is null as it is.
        /// </summary>
        private App SignedInAtCheckerHome(out AvailabilityHomeViewModel home)
        {
            var (app, _) = SignedIn(fixture);
            FormsHost.Invoke(() =>
            {
                var service = Locator.Instance.Resolve<IAvailabilityAPIService>();
                service.ShoppingList?.Clear();
                service.AvailabilityStoresList?.Clear();
            });
            Navigate(n => n.NavigateToAsync<AvailabilityHomeViewModel>());
            var vm = Page<AvailabilityHomeView, AvailabilityHomeViewModel>(app);
            // Categories arrive after navigation, so this polls for up to WaitFor's default 20
            // seconds; a timeout returns false and fails the test here rather than in a later
            // step.
            Assert.True(AppFixture.WaitFor(() => vm.Categories.Count > 0));
            home = vm;
            return app;
        }

        /// <summary>From the checker's home: the first category's products, the first count of them on the list.</summary>
        private List<AvailabilityProductResultModel> AddProducts(App app, AvailabilityHomeViewModel home, int count)
        {
            Run(home.CategorySelectedCommand, FormsHost.Invoke(() => home.Categories.First()));
            var products = Page<AvailabilityProductsView, AvailabilityProductsViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => products.Products.Count >= count));
            // The chosen products are copied on the main thread, so the loop below works on a
            // fixed snapshot.
            var chosen = FormsHost.Invoke(() => products.Products.Take(count).ToList());
            foreach (var p in chosen)
            {
                Run(products.AddToListCommand, p);
            }
            // Ends on the shopping list page, which callers then take up with
            // Page<AvailabilityShoppingListView, AvailabilityShoppingListViewModel>. The products
            // are returned in the order they were added.
            Run(products.ShoppingListCommand);
            return chosen;
        }

        [Fact]
        public void CategoriesProductsAndTheShoppingList()
        {
            var app = SignedInAtCheckerHome(out var home);
            // The app's categories must all be among the server's active, top-level (no ParentId),
            // non-liquor categories; the check does not require every such category to be shown.
            var serverCategories = fixture.State.Catalog.Categories.Where(c => c.IsActive && string.IsNullOrEmpty(c.ParentId) && !c.IsLiquor).Select(c => c.Id).ToList();
            Assert.All(FormsHost.Invoke(() => home.Categories.ToList()), c => Assert.Contains(c.id, serverCategories));

            var category = FormsHost.Invoke(() => home.Categories.First());
            Run(home.CategorySelectedCommand, category);
            var products = Page<AvailabilityProductsView, AvailabilityProductsViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => products.Products.Count >= 2));
            Assert.Equal(category.name, products.PageTitle);
            var first = FormsHost.Invoke(() => products.Products[0]);
            var second = FormsHost.Invoke(() => products.Products[1]);
            // The first product is added twice and the second once; a count of 2 shows that adding
            // a product already on the list does not add it again.
            Run(products.AddToListCommand, first);
            Run(products.AddToListCommand, first);
            Run(products.AddToListCommand, second);
            Assert.Equal(2, FormsHost.Invoke(() => products.ShoppingListCount));

            Run(products.ShoppingListCommand);
            var list = Page<AvailabilityShoppingListView, AvailabilityShoppingListViewModel>(app);
            // The list page keeps the products in its Categories collection, in the order they
            // were added: first, then second.
            Assert.Equal(new[] { first.Id, second.Id }, FormsHost.Invoke(() => list.Categories.Select(p => p.Id).ToArray()));
            Run(list.RemoveItemCommand, first);
            Assert.True(FormsHost.Invoke(() => list.Categories.Count == 1 && !list.IsEmptyCart));
            Run(list.RemoveItemCommand, second);
            Assert.True(FormsHost.Invoke(() => list.IsEmptyCart));

            // Backs out in two steps: PopAsync leaves the list page, then the products page's own
            // back command returns to the checker's home, whose count must reflect the emptied
            // list.
            Navigate(n => n.PopAsync(true));
            Page<AvailabilityProductsView, AvailabilityProductsViewModel>(app);
            Run(products.ICommandNavigateBack);
            Page<AvailabilityHomeView, AvailabilityHomeViewModel>(app);
            Assert.Equal(0, FormsHost.Invoke(() => home.ShoppingListCount));
        }

        [Fact]
        public void GpsStoresThenStockPerStoreWithSubstitutesForTheMissingItem()
        {
            var app = SignedInAtCheckerHome(out var home);
            var chosen = AddProducts(app, home, 2);
            var list = Page<AvailabilityShoppingListView, AvailabilityShoppingListViewModel>(app);
            Run(list.ContinueAvailabilityCheckingCommand);
            var selection = Page<AvailabilityStoreSelectionView, AvailabilityStoreSelectionViewModel>(app);
            Assert.True(FormsHost.Invoke(() => selection.GpsChecked && !selection.ManualChecked));

            Run(selection.ContinueAvailabilityCheckingCommand);
            var nearby = Page<AvailabilityGpsNearbyStoresView, AvailabilityGpsNearbyStoresViewModel>(app);
            // The expected stores are the server's outlets near the app's current position, within
            // the client setting AvailabilityCheckerOutletMaxDistance (parsed with double.Parse in
            // the current culture); Assert.Equal on the codes also checks that the app keeps the
            // server's order.
            var position = Geolocation.Position;
            var expected = fixture.State.Catalog.OutletsNear(position.Latitude, position.Longitude).Where(x => x.Km <= double.Parse(fixture.State.Catalog.ClientSetting("AvailabilityCheckerOutletMaxDistance"))).Select(x => x.Outlet.Code).ToList();
            Assert.NotEmpty(expected);
            Assert.True(AppFixture.WaitFor(() => nearby.IsStoresAvailableToContinue));
            Assert.Equal(expected, FormsHost.Invoke(() => nearby.StoreList.Select(s => s.Id).ToList()));

            // The first item is out of stock at the nearest store.
            var outlet = fixture.State.Catalog.Outlet(expected[0]);
            var missing = fixture.State.Catalog.Product(chosen[0].Id);
            // Stock is changed under State.Sync so the server never reads it half-changed. Every
            // other product of the missing item's sub-department gets 20 at that outlet, under the
            // key of outlet id, a bar and product id, so substitutes exist there.
            lock (fixture.State.Sync)
            {
                fixture.State.TakeStock(missing, outlet, 1000000);
                foreach (var same in fixture.State.Catalog.Products.Where(p => p.Id != missing.Id && p.SubDepartmentId == missing.SubDepartmentId))
                {
                    fixture.State.Stock[outlet.Id + "|" + same.Id] = 20;
                }
            }
            Run(nearby.ContinueAvailabilityCheckingCommand);
            var check = Page<AvailabilityCheckerPage, AvailabilityCheckerViewModel>(app);
            // There is one group per expected store, in the same order, and each lists the chosen
            // products in the order they were added.
            Assert.True(AppFixture.WaitFor(() => check.ListItems?.Count == expected.Count));
            var groups = FormsHost.Invoke(() => check.ListItems.ToList());
            Assert.Equal(expected, groups.Select(g => g.StoreId).ToList());
            Assert.All(groups, g => Assert.Equal(chosen.Select(c => c.Name), g.Select(p => p.Product.Name)));
            // The missing item's row in the nearest store's group carries the search icon;
            // selecting that row below opens its substitutes.
            var gone = groups[0].First(p => p.Product.Name == missing.Name);
            Assert.Equal(3, gone.Product.StatusId);
            Assert.True(gone.ShowSearchIcon);

            Run(check.ICommandProductSelected, gone);
            Assert.True(AppFixture.WaitFor(() => check.ShowSimilarProductsArea));
            var similar = FormsHost.Invoke(() => check.SimilarProducts.ToList());
            Assert.NotEmpty(similar);
            // Expected substitutes are the active products of the same sub-department, other than
            // the missing one, with stock above zero at that outlet. Both sides are sorted by
            // name, so only the set is compared, not the order.
            var similarAtServer = fixture.State.Catalog.Products.Where(p => p.IsActive && p.Id != missing.Id && p.SubDepartmentId == missing.SubDepartmentId && fixture.State.StockAt(p, outlet) > 0).Select(p => p.Name).ToList();
            Assert.Equal(similarAtServer.OrderBy(n => n), similar.Select(x => x.Product.Name).OrderBy(n => n));
            Assert.True(check.ShowSimilarProducts);

            // The checker's back-to-home command must leave the app on HomaMaincategoryPage.
            Run(check.ICommandBackToHome);
            Page<HomaMaincategoryPage, object>(app);
        }
        /// <summary>
        /// Adds the first two products of the first category and continues from the list page; the
        /// selection it returns starts with GPS checked, as the GPS test asserts.
        /// </summary>
        private AvailabilityStoreSelectionViewModel ToStoreSelection(App app, AvailabilityHomeViewModel home)
        {
            AddProducts(app, home, 2);
            var list = Page<AvailabilityShoppingListView, AvailabilityShoppingListViewModel>(app);
            Run(list.ContinueAvailabilityCheckingCommand);
            return Page<AvailabilityStoreSelectionView, AvailabilityStoreSelectionViewModel>(app);
        }

        [Fact]
        public void ManualStoresAddANewStoreAndCheckIt()
        {
            var app = SignedInAtCheckerHome(out var home);
            var selection = ToStoreSelection(app, home);
            // Switching to manual unchecks GPS, and continuing then opens the add-store landing
            // page instead of the nearby stores.
            Run(selection.ManualCommand);
            Assert.True(FormsHost.Invoke(() => selection.ManualChecked && !selection.GpsChecked));
            Run(selection.ContinueAvailabilityCheckingCommand);
            var landing = Page<AvailabilityCheckerAddStoreLandingView, AvailabilityCheckerAddStoreLandingViewModel>(app);

            // Checking before any store has been added raises the NO_STORES_FOUND alert.
            Run(landing.ICommandCheckAvailability);
            Assert.True(Alerted(NorteZa.Utills.Constants.NO_STORES_FOUND));

            Run(landing.ICommandAddNewStore);
            var add = Page<AvailabilityCheckerAddNewStoreView, AvailabilityCheckerAddNewStoreViewModel>(app);
            // The city list loads asynchronously, and city id 11 must be in it before it can be
            // chosen. Choosing a store while neither city nor suburb is set turns on both error
            // flags.
            Assert.True(AppFixture.WaitFor(() => add.CityList.Any(c => c.id == "11")));
            Run(add.ICommandSelectStore);
            Assert.True(FormsHost.Invoke(() => add.IsVisibleCityError && add.IsVisibleSuburbError));
            // Setting SelectedCity on the main thread and then running
            // SelectBySelection_BehaviorSuburb loads that city's outlets. They must match the
            // server's active outlets with that CityId, by name and in catalog order.
            FormsHost.Invoke(() => add.SelectedCity = add.CityList.First(c => c.id == "11"));
            Run(add.SelectBySelection_BehaviorSuburb);
            Assert.True(AppFixture.WaitFor(() => add.OutletList.Count > 0));
            var kandy = fixture.State.Catalog.Outlets.Where(o => o.IsActive && o.CityId == "11").Select(o => o.Name).ToList();
            Assert.Equal(kandy, FormsHost.Invoke(() => add.OutletList.Select(o => o.name).ToList()));
            FormsHost.Invoke(() => add.SelectedSuburb = add.OutletList.First());
            Run(add.ICommandSelectStore);

            // Selecting the store returns to the same landing page and view model, which now lists
            // only the first outlet of that city.
            Page<AvailabilityCheckerAddStoreLandingView, AvailabilityCheckerAddStoreLandingViewModel>(app);
            Assert.Equal(kandy.Take(1), FormsHost.Invoke(() => landing.StoreList.Select(o => o.name).ToList()));
            Run(landing.ICommandCheckAvailability);
            // There is one group for that one outlet, holding the 2 products that ToStoreSelection
            // added.
            var check = Page<AvailabilityCheckerPage, AvailabilityCheckerViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => check.ListItems?.Count == 1));
            Assert.Equal(kandy[0], FormsHost.Invoke(() => check.ListItems[0].StoreName));
            Assert.Equal(2, FormsHost.Invoke(() => check.ListItems[0].Count));

            Run(check.ICommandNavigateBack);
            Page<AvailabilityCheckerAddStoreLandingView, AvailabilityCheckerAddStoreLandingViewModel>(app);
        }

        [Fact]
        public void LocationSearchPopupFindsTheStoresNearThePlace()
        {
            var app = SignedInAtCheckerHome(out var home);
            var selection = ToStoreSelection(app, home);
            // GPS is still checked, so continuing goes straight to the nearby stores page.
            Run(selection.ContinueAvailabilityCheckingCommand);
            var nearby = Page<AvailabilityGpsNearbyStoresView, AvailabilityGpsNearbyStoresViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => nearby.IsStoresAvailableToContinue));

            Run(nearby.SearchLocationCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NearbyLocationSearchPopupView));
            // The popup is taken from the top of the popup stack and driven through its view
            // model; every search result must contain the search text in its name.
            var popup = FormsHost.Invoke(() => (NearbyLocationSearchPopupViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext);
            Run(popup.SearchForLocationCommand, "Kandy");
            Assert.True(AppFixture.WaitFor(() => popup.SearchResults?.Count > 0));
            Assert.All(FormsHost.Invoke(() => popup.SearchResults.ToList()), o => Assert.Contains("Kandy", o.Name));
            Run(popup.LocationSelectedCommand, FormsHost.Invoke(() => popup.SearchResults.First()));

            // Picking a place closes the popup and reloads the nearby list, which must then be
            // exactly the outlet code KDY01; the == true turns a StoreList that is still null into
            // false, so WaitFor keeps polling.
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.True(AppFixture.WaitFor(() => nearby.StoreList?.Select(s => s.Id).SequenceEqual(new[] { "KDY01" }) == true));
        }

        [Fact]
        public void PromotionsPickTheirTemplateAndAnInStockItemHasNoSubstitutes()
        {
            var app = SignedInAtCheckerHome(out var home);
            // Category D1 must offer both named products; the banana and the mango are added from
            // the products page, without visiting the list page.
            Run(home.CategorySelectedCommand, FormsHost.Invoke(() => home.Categories.First(c => c.id == "D1")));
            var products = Page<AvailabilityProductsView, AvailabilityProductsViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => products.Products.Any(p => p.Name == "TJC Mango") && products.Products.Any(p => p.Name == "Ambul Banana")));
            Run(products.AddToListCommand, FormsHost.Invoke(() => products.Products.First(p => p.Name == "Ambul Banana")));
            Run(products.AddToListCommand, FormsHost.Invoke(() => products.Products.First(p => p.Name == "TJC Mango")));
            // At outlet CMB03 the server's stock of P102 is taken and P100 is set to 50, both
            // under State.Sync, before the check asks for them.
            var outlet = fixture.State.Catalog.Outlet("CMB03");
            lock (fixture.State.Sync)
            {
                fixture.State.TakeStock(fixture.State.Catalog.Product("P102"), outlet, 1000000);
                fixture.State.Stock[outlet.Id + "|P100"] = 50;
            }
            // Navigating straight to the checker with one SelectedOutletModel skips the store
            // selection pages.
            var stores = new List<SelectedOutletModel> { new SelectedOutletModel { OutletCode = "CMB03", OutletName = outlet.Name } };
            Navigate(n => n.NavigateToAsync<AvailabilityCheckerViewModel>(stores));
            var check = Page<AvailabilityCheckerPage, AvailabilityCheckerViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => check.ListItems?.Count == 1));
            var items = FormsHost.Invoke(() => check.ListItems[0].ToList());
            var banana = items.Single(p => p.Product.Name == "Ambul Banana");
            var mango = items.Single(p => p.Product.Name == "TJC Mango");

            // Each selector gets two distinct DataTemplate objects, so Assert.Same shows which one
            // was picked: a row with a promotion description gets WithPromotionTemplate, and a row
            // without one gets DefaultTemplate.
            var listSelector = new CheckAvailabilityListViewTemplateSelector { DefaultTemplate = new DataTemplate(), WithPromotionTemplate = new DataTemplate() };
            Assert.False(string.IsNullOrEmpty(banana.PromotionDescription));
            Assert.Same(listSelector.WithPromotionTemplate, FormsHost.Invoke(() => listSelector.SelectTemplate(banana, null)));
            Assert.Same(listSelector.DefaultTemplate, FormsHost.Invoke(() => listSelector.SelectTemplate(mango, null)));
            Assert.False(banana.ShowSearchIcon);
            Assert.True(mango.ShowSearchIcon);

            // A tap on the promoted banana's row of the page's list.
            FormsHost.Invoke(() =>
            {
                // The tap goes through the page's ListView named GroupedView: the banana's cell is
                // found by its BindingContext in group 0, and NotifyRowTapped raises the list's
                // row tap for that cell.
                var list = AppFixture.CurrentPage(app).FindByName<ListView>("GroupedView");
                var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0);
                var index = rows.ToList().FindIndex(cell => cell.BindingContext == banana);
                list.NotifyRowTapped(0, index, rows[index]);
            });
            // For the in-stock banana the similar-products area opens, but ShowSimilarProducts
            // stays false because no substitutes are offered.
            Assert.True(AppFixture.WaitFor(() => check.ShowSimilarProductsArea));
            Assert.False(FormsHost.Invoke(() => check.ShowSimilarProducts));

            // Selecting the mango lists substitutes that include the banana, whose promotion text
            // starts with Now. The banana is shown with the promotion template, under a title that
            // names the mango.
            Run(check.ICommandProductSelected, mango);
            Assert.True(AppFixture.WaitFor(() => check.ShowSimilarProducts));
            var similarBanana = FormsHost.Invoke(() => check.SimilarProducts.Single(s => s.Product.Name == "Ambul Banana"));
            Assert.StartsWith("Now ", similarBanana.PromotionDescription);
            var substituteSelector = new CheckAvailabilitySubstituteListViewTemplateSelector { DefaultTemplate = new DataTemplate(), WithPromotionTemplate = new DataTemplate() };
            Assert.Same(substituteSelector.WithPromotionTemplate, FormsHost.Invoke(() => substituteSelector.SelectTemplate(similarBanana, null)));
            Assert.Equal("Similar items for TJC Mango", check.SelectedSimilarProduct);
        }
        [Fact]
        public void NoStoreWithinReachOfThePositionLeavesNothingToContinueWith()
        {
            var app = SignedInAtCheckerHome(out var home);
            var selection = ToStoreSelection(app, home);
            // Geolocation.Position is replaced for this test only and restored in finally, so the
            // other tests of the shared fixture keep the original position.
            var before = Geolocation.Position;
            Geolocation.Position = new Location(51.5072, -0.1276);
            try
            {
                Run(selection.ContinueAvailabilityCheckingCommand);
                var nearby = Page<AvailabilityGpsNearbyStoresView, AvailabilityGpsNearbyStoresViewModel>(app);
                // With no outlet in reach, StoreList stays null and continuing is not allowed.
                Assert.True(FormsHost.Invoke(() => nearby.StoreList == null && !nearby.IsStoresAvailableToContinue));
                Run(nearby.ContinueAvailabilityCheckingCommand);
                // Continuing anyway must not navigate: after 300 ms the top page is still the
                // nearby stores page.
                System.Threading.Thread.Sleep(300);
                Page<AvailabilityGpsNearbyStoresView, AvailabilityGpsNearbyStoresViewModel>(app);
            }
            finally
            {
                Geolocation.Position = before;
            }
        }

        [Fact]
        public void AServerFaultOpensTheRetryPageAndRetryChecksTheSameStoresAgain()
        {
            var app = SignedInAtCheckerHome(out var home);
            var selection = ToStoreSelection(app, home);
            Run(selection.ContinueAvailabilityCheckingCommand);
            var nearby = Page<AvailabilityGpsNearbyStoresView, AvailabilityGpsNearbyStoresViewModel>(app);
            Assert.True(AppFixture.WaitFor(() => nearby.IsStoresAvailableToContinue));
            var stores = FormsHost.Invoke(() => nearby.StoreList.Count);
            // While this route is in the server's FailingRoutes, continuing lands on the retry
            // page. The route is removed before Retry so the second request can succeed, and
            // removed again in finally in case an assertion throws first.
            const string route = "availability-checker-service/availability";
            lock (fixture.State.Sync)
            {
                fixture.State.FailingRoutes.Add(route);
            }
            try
            {
                Run(nearby.ContinueAvailabilityCheckingCommand);
                var retry = Page<AvailabilityCheckerRetryPage, AvailabilityCheckerRetryViewModel>(app);
                lock (fixture.State.Sync)
                {
                    fixture.State.FailingRoutes.Remove(route);
                }
                Run(retry.RetryCommand);
                var check = Page<AvailabilityCheckerPage, AvailabilityCheckerViewModel>(app);
                // The retried check must show as many store groups as the nearby list had before
                // the fault.
                Assert.True(AppFixture.WaitFor(() => check.ListItems?.Count == stores));
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    fixture.State.FailingRoutes.Remove(route);
                }
            }
        }
    }
}
