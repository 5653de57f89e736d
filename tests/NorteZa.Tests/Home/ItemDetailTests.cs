/*
 * Opens item detail pages through the search page and checks price, deal fields and cart quantity
 * against the local cart table. CartQty and OpenFromSearch are internal static helpers that other
 * test classes call too. The add and remove test waits after each command for the stored quantity
 * to change before it issues the next. It ends by popping all popups so later tests in the
 * collection start with an empty popup stack.
 */
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemDetailPage.View;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemSearchPage.View;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    [Collection("app")]
    public class ItemDetailTests
    {
        private readonly AppFixture fixture;

        public ItemDetailTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Sums CART_ITEM_QTY over every cart row with this item id, so several rows for one item
        /// add up and an item with no rows gives 0.
        /// </summary>
        internal static double CartQty(string itemId)
        {
            var repository = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            // Read off the main thread: WaitFor calls this there, and the read resumes on a pool thread.
            var rows = (List<CartItemsTable>)System.Threading.Tasks.Task.Run(() => repository.GetAllRecords()).GetAwaiter().GetResult();
            return rows.Where(r => r.ITEM_ID == itemId).Sum(r => r.CART_ITEM_QTY);
        }

        internal static ItemsDetailViewModel OpenFromSearch(App app, string text, string itemId)
        {
            // The search page starts with empty free text at page 0, and results come only once
            // SearchString is set below.
            FormsHost.Invoke(() => HomeSteps.Navigation.NavigateToAsync<ItemSearchPageViewModel>(
                new SearchNavigationParams(new SearchRequestParamModel { freeText = string.Empty, pageNo = 0 }, SearchType.Default)));
            var search = HomeSteps.Vm<ItemSearchPageViewModel>(HomeSteps.WaitPage<ItemSearchPage>(app));
            FormsHost.Invoke(() => search.SearchString = text);
            // Waits until the wanted id is among the results, then taps the model taken from the
            // search list itself.
            Assert.True(AppFixture.WaitFor(() => search.ItemList.Any(i => i.ItemId == itemId)));
            HomeSteps.Run(search.ItemTappedCommand, FormsHost.Invoke(() => search.ItemList.First(i => i.ItemId == itemId)));
            var detail = HomeSteps.Vm<ItemsDetailViewModel>(HomeSteps.WaitPage<ItemsDetailPage>(app));
            // Returns only once the detail view model holds the requested item.
            Assert.True(AppFixture.WaitFor(() => detail.ItemDetailModel.ItemId == itemId));
            return detail;
        }

        [Fact]
        public void ACustomerAddsAndRemovesAnItemAndTheCartTableFollowsUpToTheLimit()
        {
            var app = HomeSteps.StartAsCustomer(fixture);
            var detail = OpenFromSearch(app, "butter cake", "P301");
            // EndsWith ignores any currency prefix in the formatted price.
            Assert.EndsWith("650.00", FormsHost.Invoke(() => detail.ItemDetailModel.ItemPrice));
            Assert.False(FormsHost.Invoke(() => detail.IsVisibleDealsDiscount));
            Assert.Equal(0, CartQty("P301"));

            HomeSteps.Run(detail.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => CartQty("P301") == 1));
            // Each tap rewrites the cart rows in the background, so the next one waits for it.
            HomeSteps.Run(detail.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => CartQty("P301") == 2));
            HomeSteps.Run(detail.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => CartQty("P301") == 3));
            Assert.Equal(3, FormsHost.Invoke(() => detail.ItemDetailModel.ItemCount));

            // At most three a order.
            UserDialogs.ClearLog();
            // The log was cleared just before, so the check matches only a dialog raised by this
            // fourth tap, and the stored quantity must stay at 3.
            HomeSteps.Run(detail.AddItemCommand);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Message == "You can add at most 3 Items.")));
            Assert.Equal(3, CartQty("P301"));

            HomeSteps.Run(detail.RemoveItemCommand);
            Assert.True(AppFixture.WaitFor(() => CartQty("P301") == 2));
            HomeSteps.Run(detail.RemoveItemCommand);
            Assert.True(AppFixture.WaitFor(() => CartQty("P301") == 1));
            HomeSteps.Run(detail.RemoveItemCommand);
            // Removing the last unit leaves no quantity and puts some popup on the stack; both are
            // awaited together.
            Assert.True(AppFixture.WaitFor(() => CartQty("P301") == 0 && PopupNavigation.Instance.PopupStack.Count > 0));
            Assert.Equal(0, FormsHost.Invoke(() => detail.ItemDetailModel.ItemCount));
            // Pops every popup without animation so the next test starts with an empty stack.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
        }

        [Fact]
        public void ADealShowsItsDiscountOnTheDetail()
        {
            var app = HomeSteps.Home(fixture);
            var detail = OpenFromSearch(app, "fizz cola", "P400");
            Assert.True(AppFixture.WaitFor(() => detail.IsVisibleDealsDiscount));
            // The label and the promotion price both come from the deal on P400; the price is
            // checked by its tail only.
            Assert.Equal("15% discount", FormsHost.Invoke(() => detail.ItemDetailModel.ItemDiscountLbl));
            Assert.Equal(DealsView.DealsType.Rentenor, FormsHost.Invoke(() => detail.DealType));
            Assert.True(FormsHost.Invoke(() => detail.IsPromotion));
            Assert.EndsWith("297.50", FormsHost.Invoke(() => detail.ItemDetailModel.PromotionPrice));
        }
    }
}
