using System.Linq;
using NorteZa.CategoryModule.View;
using NorteZa.CategoryModule.ViewModel;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.HomeModule.ItemListPage.View;
using NorteZa.HomeModule.ItemListPage.ViewModel;
using RentenorApi;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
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

            Assert.True(AppFixture.WaitFor(() => home.CategoryList.Count > 0 && home.FeaturedItems.Count > 0 && home.Banners.Count > 0));
            var categories = FormsHost.Invoke(() => home.CategoryList.Select(c => c.name).ToList());
            // Liquor stays out until the age is verified; inactive categories never show.
            Assert.Equal(new[] { "Fresh Produce", "Dairy & Eggs", "Bakery", "Beverages" }, categories);
            var featured = FormsHost.Invoke(() => home.FeaturedItems.Select(p => p.id).ToList());
            Assert.Contains("P100", featured);
            Assert.DoesNotContain("P101", featured);
            Assert.True(FormsHost.Invoke(() => home.Banners.Count) >= 2);
        }

        [Fact]
        public void CategoryOpensSubCategoriesThenTheItemListWhichScrollsForMore()
        {
            var extra = Enumerable.Range(1, 22).Select(i => new Product
            {
                Id = "PX" + i, ItemCode = "PX" + i, Name = "Test Plantain " + i, DepartmentId = "D1", SubDepartmentId = "T111",
                Price = 100 + i, DefaultStock = 50
            }).ToList();
            fixture.State.Catalog.Products.AddRange(extra);
            try
            {
                var app = HomeSteps.Home(fixture);
                var home = HomeSteps.Vm<HomaMaincategoryViewModel>(AppFixture.CurrentPage(app));
                Assert.True(AppFixture.WaitFor(() => home.CategoryList != null && home.CategoryList.Count > 0));

                HomeSteps.Run(home.CategoryItemTappedCommand, FormsHost.Invoke(() => home.CategoryList.First(c => c.id == "D1")));
                var sub = HomeSteps.Vm<SubCategoryViewModel>(HomeSteps.WaitPage<SubCategoryView>(app));
                Assert.True(AppFixture.WaitFor(() => sub.CategoryList != null && sub.CategoryList.Count == 3));
                Assert.Equal(new[] { "All", "Fruits", "Vegetables" }, FormsHost.Invoke(() => sub.CategoryList.Select(c => c.name).ToList()));
                Assert.Equal("Fresh Produce", FormsHost.Invoke(() => sub.Title));

                // Fruits has sub-categories of its own: another level.
                HomeSteps.Run(sub.CategorySelectedCommand, FormsHost.Invoke(() => sub.CategoryList[1]));
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SubCategoryView page && page.BindingContext != sub));
                var fruits = HomeSteps.Vm<SubCategoryViewModel>(AppFixture.CurrentPage(app));
                Assert.True(AppFixture.WaitFor(() => fruits.CategoryList != null && fruits.CategoryList.Count == 3));

                HomeSteps.Run(fruits.CategorySelectedCommand, FormsHost.Invoke(() => fruits.CategoryList.First(c => c.name == "Local Fruits")));
                var list = HomeSteps.Vm<ItemsCategoryHomeViewModel>(HomeSteps.WaitPage<ItemsCategoryHomePage>(app));
                AppFixture.WaitFor(() => list.Items.Count == 20, 5); Assert.Equal(20, FormsHost.Invoke(() => list.Items.Count));
                Assert.Equal("Local Fruits", FormsHost.Invoke(() => list.CategoryTitle));
                Assert.True(FormsHost.Invoke(() => list.Items.CanLoadMore));

                FormsHost.Invoke(() => list.Items.LoadMoreAsync());
                // 2 catalogue items and 22 added ones.
                Assert.True(AppFixture.WaitFor(() => list.Items.Count == 24));
                Assert.False(FormsHost.Invoke(() => list.Items.CanLoadMore));
                Assert.Equal(24, FormsHost.Invoke(() => list.Items.Select(i => i.ItemId).Distinct().Count()));
            }
            finally
            {
                fixture.State.Catalog.Products.RemoveAll(extra.Contains);
            }
        }
    }
}
