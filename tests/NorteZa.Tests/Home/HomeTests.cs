/*
 * Drives the home page of the running app through its view models and named controls, and checks
 * what it shows against the fixture's server data. Each test starts the app through HomeSteps and
 * casts the current page to reach its view model. It then polls with AppFixture.WaitFor until the
 * lists fill, and reads values for assertions through FormsHost.Invoke. Taps go to the control
 * that renders an item, and each opened page is popped before the next tap so it starts from the
 * home page again. The paging test adds products to the fixture's shared catalogue and removes
 * them in finally.
 */
using System.Linq;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using NorteZa.CategoryModule.View;
using NorteZa.CategoryModule.ViewModel;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.CampaignPage.View;
using NorteZa.HomeModule.CampaignPage.ViewModel;
using NorteZa.HomeModule.ItemDetailPage.View;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemListPage.View;
using NorteZa.HomeModule.ItemListPage.ViewModel;
using NorteZa.UtilityModule.View;
using NorteZa.UtilityModule.ViewModel;
using RentenorApi;
using Syncfusion.XForms.TabView;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    /// <summary>
    /// Tests in the "app" collection share one AppFixture instance and xUnit runs them one at a
    /// time, so a test that changes fixture.State has to undo it before it returns.
    /// </summary>
    [Collection("app")]
    public class HomeTests
    {
        private readonly AppFixture fixture;

        public HomeTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void HomeShowsCategoriesFeaturedItemsAndBannersFromTheServer()
        {
            var app = HomeSteps.Home(fixture);
            var home = HomeSteps.Vm<HomaMaincategoryViewModel>(AppFixture.CurrentPage(app));

            // All three lists must be non-empty before any is read; waiting on one alone could
            // read the others while still empty.
            Assert.True(AppFixture.WaitFor(() => home.CategoryList.Count > 0 && home.FeaturedItems.Count > 0 && home.Banners.Count > 0));
            var categories = FormsHost.Invoke(() => home.CategoryList.Select(c => c.name).ToList());
            // Liquor stays out until the age is verified; inactive categories never show.
            Assert.Equal(new[] { "Fresh Produce", "Dairy & Eggs", "Bakery", "Beverages" }, categories);
            // Checking both a present id and an absent one means a list that simply returned every
            // product would fail.
            var featured = FormsHost.Invoke(() => home.FeaturedItems.Select(p => p.id).ToList());
            Assert.Contains("P100", featured);
            Assert.DoesNotContain("P101", featured);
            Assert.True(FormsHost.Invoke(() => home.Banners.Count) >= 2);
        }

        [Fact]
        public void ACustomersTilesOpenTheFeaturedItemTheBannersCampaignAndUtilityPayments()
        {
            var app = HomeSteps.StartAsCustomer(fixture);
            var page = (HomaMaincategoryPage)AppFixture.CurrentPage(app);
            var home = HomeSteps.Vm<HomaMaincategoryViewModel>(page);
            Assert.True(AppFixture.WaitFor(() => home.FeaturedItems.Count > 0 && home.Banners.Count > 0 && home.UtilityPayments.Count > 0));

            // The coffee's deal (Rs 100 off 1450) is not a whole percentage; its page shows it floored.
            HomeSteps.Tap(HomeSteps.ItemView(page.FindByName<FlowListView>("mainCatListView"), FormsHost.Invoke(() => home.FeaturedItems.First(p => p.id == "P411"))));
            // The tap goes to the view FlowListView renders for that item, found through
            // HomeSteps.ItemView, so the view's own tap handling opens the detail.
            var detail = HomeSteps.Vm<ItemsDetailViewModel>(HomeSteps.WaitPage<ItemsDetailPage>(app));
            Assert.True(AppFixture.WaitFor(() => detail.ItemDetailModel?.ItemId == "P411" && detail.IsVisibleDealsDiscount));
            // Worked: 100 / 1450 × 100 ≈ 6.9, so the expected string is "6"; rounding to the
            // nearest would give "7" and fail.
            Assert.Equal("6", FormsHost.Invoke(() => detail.ItemDetailModel.PromotionPercentage));
            // Pops without animation so the home page, with its banner carousel, is current for
            // the next tap.
            FormsHost.Invoke(() => HomeSteps.Navigation.PopAsync(false));

            // The carousel item is a CachedImage whose Source is a UriImageSource; the tail of its
            // URL shows which image belongs to campaign C1.
            var banner = (CachedImage)HomeSteps.ItemView(page.FindByName<Repeater>("bannerCarousel"), FormsHost.Invoke(() => home.Banners.First(b => b.campaignID == "C1")));
            Assert.EndsWith("banner-avurudu-app.png", FormsHost.Invoke(() => ((UriImageSource)banner.Source).Uri.ToString()));
            HomeSteps.Tap(banner);
            var campaign = HomeSteps.Vm<CampaignPageViewModel>(HomeSteps.WaitPage<CampaignPage>(app));
            // Campaign stays null until it loads, hence the null-conditional in the wait.
            Assert.True(AppFixture.WaitFor(() => campaign.Campaign?.name == "Avurudu Festival"));
            FormsHost.Invoke(() => HomeSteps.Navigation.PopAsync(false));

            // The tiles are the utility categories of the initial utility data, which the page receives.
            Assert.Equal(new[] { "Electricity", "Water", "Mobile" }, FormsHost.Invoke(() => home.UtilityPayments.Select(u => u.name).ToList()));
            // A tile opens its own category's billers.
            HomeSteps.Tap(HomeSteps.ItemView(page.FindByName<Repeater>("utilityRepeater"), FormsHost.Invoke(() => home.UtilityPayments[1])));
            // UtilityPayments[1] is "Water" by the order asserted above, so only that category's
            // one biller is expected.
            var billers = HomeSteps.Vm<UtilityPaymentsDetailsViewModel>(HomeSteps.WaitPage<UtilityPaymentsDetailsPage>(app));
            Assert.True(AppFixture.WaitFor(() => billers.PaymentModes != null));
            Assert.Equal(new[] { "National Water Board" }, FormsHost.Invoke(() => billers.PaymentModes.Select(m => m.name).ToList()));
        }

        [Fact]
        public void CategoryOpensSubCategoriesThenTheItemListWhichScrollsForMore()
        {
            // Twenty-two extra products in department D1, sub-department T111, push the item list
            // past one page; their ids PX1 to PX22 are new to the catalogue.
            var extra = Enumerable.Range(1, 22).Select(i => new Product
            {
                Id = "PX" + i, ItemCode = "PX" + i, Name = "Test Plantain " + i, DepartmentId = "D1", SubDepartmentId = "T111",
                Price = 100 + i, DefaultStock = 50
            }).ToList();
            // These go into the fixture's shared catalogue, so the finally block removes exactly
            // these objects again.
            fixture.State.Catalog.Products.AddRange(extra);
            try
            {
                var app = HomeSteps.Home(fixture);
                var page = (HomaMaincategoryPage)AppFixture.CurrentPage(app);
                var home = HomeSteps.Vm<HomaMaincategoryViewModel>(page);
                Assert.True(AppFixture.WaitFor(() => home.CategoryList != null && home.CategoryList.Count > 0));

                // The categories tab lists them; a row's tap opens its sub-categories.
                FormsHost.Invoke(() => page.FindByName<SfTabView>("mainTabViewOfPage").SelectedIndex = (int)HomeCategoryTabSwitcher.Categories);
                Assert.True(FormsHost.Invoke(() => home.IsCategoriesTab));
                HomeSteps.TapRow(page.FindByName<FlowListView>("categoriesListView"), FormsHost.Invoke(() => home.CategoryList.First(c => c.id == "D1")));
                var sub = HomeSteps.Vm<SubCategoryViewModel>(HomeSteps.WaitPage<SubCategoryView>(app));
                Assert.True(AppFixture.WaitFor(() => sub.CategoryList != null && sub.CategoryList.Count == 3));
                Assert.Equal(new[] { "All", "Fruits", "Vegetables" }, FormsHost.Invoke(() => sub.CategoryList.Select(c => c.name).ToList()));
                Assert.Equal("Fresh Produce", FormsHost.Invoke(() => sub.Title));

                // Fruits has sub-categories of its own: another level.
                HomeSteps.Run(sub.CategorySelectedCommand, FormsHost.Invoke(() => sub.CategoryList[1]));
                // The current page is already a SubCategoryView, so the wait also needs a
                // different binding context to know the next level was pushed.
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SubCategoryView page && page.BindingContext != sub));
                var fruits = HomeSteps.Vm<SubCategoryViewModel>(AppFixture.CurrentPage(app));
                Assert.True(AppFixture.WaitFor(() => fruits.CategoryList != null && fruits.CategoryList.Count == 3));

                HomeSteps.Run(fruits.CategorySelectedCommand, FormsHost.Invoke(() => fruits.CategoryList.First(c => c.name == "Local Fruits")));
                var list = HomeSteps.Vm<ItemsCategoryHomeViewModel>(HomeSteps.WaitPage<ItemsCategoryHomePage>(app));
                // WaitFor's result is ignored so that on timeout the Assert.Equal after it fails
                // and shows the actual count; the first page holds 20 items.
                AppFixture.WaitFor(() => list.Items.Count == 20, 5); Assert.Equal(20, FormsHost.Invoke(() => list.Items.Count));
                Assert.Equal("Local Fruits", FormsHost.Invoke(() => list.CategoryTitle));
                Assert.True(FormsHost.Invoke(() => list.Items.CanLoadMore));

                FormsHost.Invoke(() => list.Items.LoadMoreAsync());
                // 2 catalogue items and 22 added ones.
                Assert.True(AppFixture.WaitFor(() => list.Items.Count == 24));
                Assert.False(FormsHost.Invoke(() => list.Items.CanLoadMore));
                // Counting distinct ItemIds shows the second page appended new items and did not
                // repeat the first page.
                Assert.Equal(24, FormsHost.Invoke(() => list.Items.Select(i => i.ItemId).Distinct().Count()));
            }
            finally
            {
                // RemoveAll with extra.Contains matches the list's own objects, so the catalogue's
                // original products stay.
                fixture.State.Catalog.Products.RemoveAll(extra.Contains);
            }
        }
    }
}
