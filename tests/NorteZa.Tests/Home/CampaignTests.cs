/*
 * Tests the campaign page by two routes. A guest opens it from a home banner, checks its groups,
 * brands and tiles, and then follows a brand tile and a group tile to the brands page, where ADD
 * only brings up the sign-in popup. A signed-in customer reaches it by direct navigation, then
 * adds, raises, lowers and removes one brand item. After each press the server's cart and the
 * page's CartItems must agree. View-model state is always read through FormsHost.Invoke on the
 * Forms thread.
 */
using System.Linq;
using NorteZa.HomeModule.BrandsPage.View;
using NorteZa.HomeModule.BrandsPage.ViewModel;
using NorteZa.HomeModule.CampaignPage.View;
using NorteZa.HomeModule.CampaignPage.ViewModel;
using NorteZa.HomeModule.HomePage.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    /// <summary>
    /// Tests in one xUnit collection share the AppFixture and are not run in parallel with each
    /// other.
    /// </summary>
    [Collection("app")]
    public class CampaignTests
    {
        private readonly AppFixture fixture;

        public CampaignTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void BannerOpensTheCampaignWhoseBrandAndGroupOpenTheirItemsAndGuestsCannotAdd()
        {
            // Home may reuse the guest app started earlier in the run, popped back to its root
            // page, so banners can already be loaded.
            var app = HomeSteps.Home(fixture);
            var home = HomeSteps.Vm<HomaMaincategoryViewModel>(AppFixture.CurrentPage(app));
            Assert.True(AppFixture.WaitFor(() => home.Banners.Count > 0));

            // The banner is passed as the command's parameter; the one chosen carries campaign id
            // "C1", whose name and contents are checked below.
            HomeSteps.Run(home.CarouselImageTapCommand, FormsHost.Invoke(() => home.Banners.First(b => b.campaignID == "C1")));
            var campaignPage = HomeSteps.WaitPage<CampaignPage>(app);
            var campaign = HomeSteps.Vm<CampaignPageViewModel>(campaignPage);
            Assert.True(AppFixture.WaitFor(() => campaign.Campaign != null));
            Assert.Equal("Avurudu Festival", FormsHost.Invoke(() => campaign.Campaign.name));
            // Group names are compared in the order the view model holds them, while brand ids are
            // sorted first, so for brands only the set matters.
            Assert.Equal(new[] { "Party corner", "Tea time" }, FormsHost.Invoke(() => campaign.CategoryList.Select(g => g.groupName).ToList()));
            Assert.Equal(new[] { "B1", "B4" }, FormsHost.Invoke(() => campaign.BrandList.Select(b => b.brandID).OrderBy(x => x).ToList()));
            Assert.NotEmpty(FormsHost.Invoke(() => campaign.FeaturedProductsList.ToList()));

            // The page shows a tile for each group, brand, featured product and best seller.
            var shown = FormsHost.Invoke(() => HomeSteps.Views<View>(campaignPage).Where(v => v.GestureRecognizers.Count > 0).Select(v => v.BindingContext).ToList());
            // Matching the concatenation in order checks that the tapped views are bound to
            // exactly these items and appear as groups, then brands, featured products and best
            // sellers, with no other tappable view.
            Assert.Equal(FormsHost.Invoke(() => campaign.CategoryList.Cast<object>().Concat(campaign.BrandList).Concat(campaign.FeaturedProductsList).Concat(campaign.BestSellersList).ToList()), shown);

            HomeSteps.Tap(HomeSteps.Tile(campaignPage, FormsHost.Invoke(() => campaign.BrandList.First(b => b.brandID == "B1"))));
            var brandsPage = HomeSteps.WaitPage<BrandsPage>(app);
            var brands = HomeSteps.Vm<BrandsPageViewModel>(brandsPage);
            // Brand B1 has three items, and the page takes the brand's name as its title.
            Assert.True(AppFixture.WaitFor(() => brands.Items.Count == 3));
            Assert.Equal("Ceylon Leaf", FormsHost.Invoke(() => brands.Title));
            Assert.Equal(new[] { "P410", "P411", "P412" }, FormsHost.Invoke(() => brands.Items.Select(i => i.ItemId).OrderBy(x => x).ToList()));
            // Before anything is in the cart, each of the three rows shows its own visible ADD
            // button.
            Assert.Equal(3, FormsHost.Invoke(() => HomeSteps.Views<Button>(brandsPage).Count(b => b.Text == "ADD" && b.IsVisible)));

            // A guest gets the sign-in popup and the quantity stays.
            var item = FormsHost.Invoke(() => brands.Items.First());
            // The item is passed so the ADD of that row is pressed and not another row's.
            HomeSteps.Press(brandsPage, "ADD", item);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 1));
            Assert.Equal(0, FormsHost.Invoke(() => item.ItemQty));
            // The sign-in popup is closed so it does not stay above the following navigation.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));

            // Going back reuses the same campaign page and view model, so its group tile can be
            // found with the earlier references.
            FormsHost.Invoke(() => HomeSteps.Navigation.PopAsync(false));
            HomeSteps.WaitPage<CampaignPage>(app);
            HomeSteps.Tap(HomeSteps.Tile(campaignPage, FormsHost.Invoke(() => campaign.CategoryList.First(g => g.groupName == "Tea time"))));
            // The popped brands page has the view model `brands`, so a different binding context
            // tells the group's new page apart from it.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is BrandsPage p && p.BindingContext != brands));
            var group = HomeSteps.Vm<BrandsPageViewModel>(AppFixture.CurrentPage(app));
            Assert.True(AppFixture.WaitFor(() => group.Items.Count > 0));
            Assert.Equal("Tea time", FormsHost.Invoke(() => group.Title));
        }
    
        [Fact]
        public void ACustomerAddsAndRemovesABrandItemAndTheCartTableFollows()
        {
            // A new customer is made in the server state and signed in by phone code, so unlike
            // the guest it may change the cart.
            var app = HomeSteps.StartAsCustomer(fixture);
            // The campaign is opened directly; its id "C1" travels in the navigation object's type
            // field.
            FormsHost.Invoke(() => HomeSteps.Navigation.NavigateToAsync<CampaignPageViewModel>(new NorteZa.HomeModule.CampaignPage.Model.CustomPageNavigation { type = "C1" }));
            var campaignPage = HomeSteps.WaitPage<CampaignPage>(app);
            var campaign = HomeSteps.Vm<CampaignPageViewModel>(campaignPage);
            Assert.True(AppFixture.WaitFor(() => campaign.BrandList != null && campaign.BrandList.Count > 0));
            HomeSteps.Tap(HomeSteps.Tile(campaignPage, FormsHost.Invoke(() => campaign.BrandList.First(b => b.brandID == "B1"))));
            var brandsPage = HomeSteps.WaitPage<BrandsPage>(app);
            var brands = HomeSteps.Vm<BrandsPageViewModel>(brandsPage);
            Assert.True(AppFixture.WaitFor(() => brands.Items.Any(i => i.ItemId == "P412")));
            var tea = FormsHost.Invoke(() => brands.Items.First(i => i.ItemId == "P412"));
            // The button is looked up again on each call because pressing changes which of tea's
            // buttons are visible.
            Button Shown(string text) => FormsHost.Invoke(() => HomeSteps.Views<Button>(brandsPage).First(b => b.BindingContext == tea && b.Text == text));
            // A press has ended once the page has reloaded the cart it wrote: the next press starts
            // from there, as a user's would.
            bool InCart(double qty) => ItemDetailTests.CartQty("P412") == qty && brands.CartItems.Where(c => c.ItemCode == "P412").Sum(c => c.ItemQty) == qty;

            HomeSteps.Press(brandsPage, "ADD", tea);
            Assert.True(AppFixture.WaitFor(() => InCart(1)));
            // Once in the cart, the row shows the quantity between - and + in place of ADD.
            Assert.True(AppFixture.WaitFor(() => !Shown("ADD").IsVisible && ((View)Shown("+").Parent).IsVisible));
            HomeSteps.Press(brandsPage, "+", tea);
            Assert.True(AppFixture.WaitFor(() => InCart(2)));
            Assert.Equal(2, FormsHost.Invoke(() => tea.ItemQty));
            // The quantity label is the only Label under the +/- buttons' container, and it shows
            // the count as text.
            Assert.Equal("2", FormsHost.Invoke(() => HomeSteps.Views<Label>(Shown("+").Parent).Single().Text));
            HomeSteps.Press(brandsPage, "-", tea);
            Assert.True(AppFixture.WaitFor(() => InCart(1)));
            HomeSteps.Press(brandsPage, "-", tea);
            // Lowering from one takes the item out of the cart entirely, and the row goes back to
            // showing ADD.
            Assert.True(AppFixture.WaitFor(() => InCart(0)));
            Assert.True(AppFixture.WaitFor(() => Shown("ADD").IsVisible));
            // Any popups the presses left open are closed so the next test starts with an empty
            // popup stack.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
        }
}
}
