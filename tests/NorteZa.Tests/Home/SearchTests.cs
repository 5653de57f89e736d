/*
 * Drives the item search page through its view models and checks the results against the products
 * in the fixture's catalog. Each test starts at home, opens the search page with OpenSearch and
 * then searches in one of two ways: through the search bar with TypeAndSearch, or by setting
 * SearchString. Every read or write of a page or view model goes through FormsHost.Invoke.
 * AppFixture.WaitFor polls for results that arrive asynchronously. PageThrough checks paging by
 * loading pages until the list reports no more, then checking the total count and that no item is
 * listed twice.
 */
using System.Linq;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemDetailPage.View;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemSearchPage.View;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.ShopingCart.View;
using RentenorApi;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    /// <summary>
    /// Tests in the same xUnit collection share one AppFixture instance and do not run in parallel
    /// with each other, so catalog changes made by one test are seen by the next.
    /// </summary>
    [Collection("app")]
    public class SearchTests
    {
        private readonly AppFixture fixture;

        /// <summary>
        /// xUnit passes in the collection's shared fixture.
        /// </summary>
        public SearchTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>The search page as the home page's search bar opens it.</summary>
        internal static ItemSearchPageViewModel OpenSearch(App app)
        {
            // The search opens with empty free text on page 0 with the default search type, so no
            // results are expected until text is entered.
            FormsHost.Invoke(() => HomeSteps.Navigation.NavigateToAsync<ItemSearchPageViewModel>(
                new SearchNavigationParams(new SearchRequestParamModel { freeText = string.Empty, pageNo = 0 }, SearchType.Default)));
            // The call waits until the search page is on top, then returns the view model bound to
            // that page.
            return HomeSteps.Vm<ItemSearchPageViewModel>(HomeSteps.WaitPage<ItemSearchPage>(app));
        }

        /// <summary>Types the text into the page's search bar and presses the keyboard's search key.</summary>
        internal static void TypeAndSearch(App app, ItemSearchPageViewModel search, string text)
        {
            // The autocomplete control is looked up in the page that is currently on top, on the
            // UI thread.
            var bar = FormsHost.Invoke(() => Menu.MenuTests.Find<SfAutoComplete>(AppFixture.CurrentPage(app)));
            FormsHost.Invoke(() => bar.Text = text);
            // The suggestions for the text are made before the key is pressed.
            Assert.True(AppFixture.WaitFor(() => search.ItemListView != null));
            // SendCompleted raises the control's completed event, which stands in for the
            // keyboard's search key.
            FormsHost.Invoke(() => bar.SendCompleted());
        }

        [Fact]
        public void TypingTeaAndPressingSearchListsEachResultOnce()
        {
            var app = HomeSteps.Home(fixture);
            var search = OpenSearch(app);

            TypeAndSearch(app, search, "tea");
            // The first wait only requires three results. The next wait allows about 2 seconds for
            // a fourth to appear, and it must time out: a fourth would mean the typed text and the
            // search key each added their own copy of a result.
            Assert.True(AppFixture.WaitFor(() => search.ItemList.Count >= 3));
            Assert.False(AppFixture.WaitFor(() => search.ItemList.Count > 3, 2), "a result listed twice");
            // Sorting the ids makes the check independent of the order in which results come back.
            Assert.Equal(new[] { "P410", "P411", "P412" }, FormsHost.Invoke(() => search.ItemList.Select(i => i.ItemId).OrderBy(x => x).ToList()));
        }

        [Fact]
        public void FreeTextFindsItemsWhoseTapOpensTheDetailAndTheCartIconOpensTheCart()
        {
            var app = HomeSteps.Home(fixture);
            var search = OpenSearch(app);

            // Setting SearchString directly, with no key press, is expected to run the search by
            // itself.
            FormsHost.Invoke(() => search.SearchString = "tea");
            Assert.True(AppFixture.WaitFor(() => search.ItemList.Count == 3));
            var names = FormsHost.Invoke(() => search.ItemList.Select(i => i.ItemName).ToList());
            Assert.Contains("Ceylon Leaf Black Tea 200g", names);
            Assert.Contains("Green Tea 50 bags", names);
            // The footer is shown only when a search finds nothing, so it stays hidden while there
            // are results.
            Assert.False(FormsHost.Invoke(() => search.IsFooterVisible));

            var tea = FormsHost.Invoke(() => search.ItemList.First(i => i.ItemId == "P410"));
            HomeSteps.Run(search.ItemTappedCommand, tea);
            var detail = HomeSteps.Vm<ItemsDetailViewModel>(HomeSteps.WaitPage<ItemsDetailPage>(app));
            Assert.True(AppFixture.WaitFor(() => detail.ItemDetailModel.ItemId == "P410"));
            Assert.Equal("Ceylon Leaf Black Tea 200g", FormsHost.Invoke(() => detail.ItemDetailModel.ItemName));
            // Only the end of the price text is compared, so anything placed before the amount is
            // not checked.
            Assert.EndsWith("890.00", FormsHost.Invoke(() => detail.ItemDetailModel.ItemPrice));

            // Popping without animation returns to the same search page instance, so the existing
            // search view model is reused to run the cart command.
            FormsHost.Invoke(() => HomeSteps.Navigation.PopAsync(false));
            HomeSteps.WaitPage<ItemSearchPage>(app);
            HomeSteps.Run(search.CartTappedCommand);
            HomeSteps.WaitPage<ShoppingCartPage>(app);
        }

        [Fact]
        public void PriceFilterNarrowsTheResultsToTheRangeAndCategory()
        {
            var app = HomeSteps.Home(fixture);
            var search = OpenSearch(app);
            FormsHost.Invoke(() => search.SearchString = "tea");
            Assert.True(AppFixture.WaitFor(() => search.ItemList.Count == 3));

            HomeSteps.Run(search.PriceFilterTappedCommand);
            var filter = HomeSteps.Vm<PriceFilterPageViewModel>(HomeSteps.WaitPage<PriceFilterPage>(app));
            // The categories offered are those of the results, once each.
            Assert.Equal(new[] { "D4" }, FormsHost.Invoke(() => filter.DepartmentList.Select(d => d.departmentId).ToList()));
            FormsHost.Invoke(() =>
            {
                filter.MinValue = 800;
                filter.MaxValue = 1000;
                filter.SelectedCategory = filter.DepartmentList[0];
            });
            // Running the category command fills the sub-department list for the category selected
            // just above.
            HomeSteps.Run(filter.SelectBySelection_BehaviorCategory);
            Assert.Equal(new[] { "S42" }, FormsHost.Invoke(() => filter.SubDepatmentList.Select(d => d.subDepartmentId).ToList()));
            HomeSteps.Run(filter.ICommandConfirmButtonTapped);

            HomeSteps.WaitPage<ItemSearchPage>(app);
            // The range 800 to 1000 together with category D4 leaves only P410 of the three tea
            // results.
            Assert.True(AppFixture.WaitFor(() => search.ItemList.Count == 1));
            Assert.Equal("P410", FormsHost.Invoke(() => search.ItemList[0].ItemId));
            // Paging follows the filtered total, so no further page is asked for.
            Assert.False(FormsHost.Invoke(() => search.ItemList.CanLoadMore));
        }

        [Fact]
        public void ShortTextDoesNotSearchUnknownTextShowsTheEmptyFooterAndResultsPageThrough()
        {
            // The 53 products are priced 201 to 253, all in department D3. With pages of 20, they
            // load as 20, then 40, then 53.
            var extra = Enumerable.Range(1, 53).Select(i => new Product
            {
                Id = "PQ" + i, ItemCode = "PQ" + i, Name = "Quinoa Pack " + i, DepartmentId = "D3", SubDepartmentId = "S31",
                Price = 200 + i, DefaultStock = 50
            }).ToList();
            // The products are added to the catalog shared by the collection. The finally block
            // removes them again, even when an assertion fails.
            fixture.State.Catalog.Products.AddRange(extra);
            try
            {
                var app = HomeSteps.Home(fixture);
                var search = OpenSearch(app);

                FormsHost.Invoke(() => search.SearchString = "te");
                // Short text is expected to change nothing, so there is no condition to wait for;
                // the test sleeps for a fixed time instead.
                System.Threading.Thread.Sleep(500);
                Assert.Empty(FormsHost.Invoke(() => search.ItemList.ToList()));
                Assert.False(FormsHost.Invoke(() => search.IsFooterVisible));

                FormsHost.Invoke(() => search.SearchString = "nothingsold");
                Assert.True(AppFixture.WaitFor(() => search.IsFooterVisible));
                Assert.Empty(FormsHost.Invoke(() => search.ItemList.ToList()));

                FormsHost.Invoke(() => search.SearchString = "quinoa");
                Assert.True(AppFixture.WaitFor(() => search.ItemList.Count == 20));
                Assert.False(FormsHost.Invoke(() => search.IsFooterVisible));
                PageThrough(search, extra.Count);

                // A price filter over the same items pages through them the same way.
                HomeSteps.Run(search.PriceFilterTappedCommand);
                var filter = HomeSteps.Vm<PriceFilterPageViewModel>(HomeSteps.WaitPage<PriceFilterPage>(app));
                FormsHost.Invoke(() => { filter.MinValue = 200; filter.MaxValue = 300; });
                HomeSteps.Run(filter.ICommandConfirmButtonTapped);
                // Every quinoa price lies within 200 to 300, so all 53 items match the filter. A
                // count other than 53 shows that the filtered first page has replaced the full
                // list.
                Assert.True(AppFixture.WaitFor(() => search.ItemList.Count != extra.Count));
                PageThrough(search, extra.Count);
            }
            finally
            {
                fixture.State.Catalog.Products.RemoveAll(extra.Contains);
            }
        }

        /// <summary>Scrolls to the end of the results, a page at a time; each item is listed once.</summary>
        private static void PageThrough(ItemSearchPageViewModel search, int total)
        {
            // The loop reads CanLoadMore on the UI thread before each load and stops once the list
            // reports nothing more to load.
            while (FormsHost.Invoke(() => search.ItemList.CanLoadMore))
            {
                var count = FormsHost.Invoke(() => search.ItemList.Count);
                FormsHost.Invoke(() => search.ItemList.LoadMoreAsync());
                // Each load must add items. If a load adds nothing, the wait times out and the
                // test fails instead of spinning in the loop.
                Assert.True(AppFixture.WaitFor(() => search.ItemList.Count > count));
            }
            Assert.Equal(total, FormsHost.Invoke(() => search.ItemList.Count));
            // The distinct count is compared with the total to prove that no item appears on two
            // pages.
            Assert.Equal(total, FormsHost.Invoke(() => search.ItemList.Select(i => i.ItemId).Distinct().Count()));
        }
    }
}
