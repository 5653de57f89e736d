/*
 * These UI tests cover repeating a saved cart. Each test stores a saved cart on the fixture's
 * server state, opens the saved carts page and runs the view model's commands, then checks the
 * popups shown and the rows in the device cart table. Every test uses its own phone digits, so its
 * user and saved cart ids stay apart from the other tests'. Writes to server state are made under
 * `fixture.State.Sync`. Tests that deactivate a product or zero its stock undo that in `finally`,
 * so later tests in the shared collection see the catalog as before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.PartialViews.Popups.OrderPopups;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.Utills.DependencyInjection;
using RentenorApi;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Cart.CartSteps;

namespace NorteZa.Tests.Cart
{
    /// <summary>
    /// xUnit runs every class in the "app" collection one after another and shares one `AppFixture`
    /// instance among them. These tests need that because they change server state and the static
    /// popup stack.
    /// </summary>
    [Collection("app")]
    public class SavedCartTests
    {
        private readonly AppFixture fixture;

        /// <summary>
        /// xUnit supplies the collection's shared fixture here.
        /// </summary>
        public SavedCartTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A saved cart of apples and yoghurt on the server, an empty device cart, the saved carts page open.</summary>
        private (App, SaveCartViewModel) OpenSavedCart(string digits)
        {
            // The signed-in user is kept on the server under "+94" plus these digits, and the
            // lookup below depends on that form.
            var app = StartSignedIn(fixture, digits);
            // The app's requests share server state with the test, so the seeding is done under
            // the state's lock.
            lock (fixture.State.Sync)
            {
                var user = fixture.State.UserByPhone("+94" + digits);
                // The saved cart's id is "SCT" plus the digits, so it is unique per test. Its
                // lines are worth 2 × 150 + 3 × 70 = 510, the total the first test expects in the
                // cart.
                fixture.State.SavedCarts["SCT" + digits] = new SavedCart
                {
                    Id = "SCT" + digits,
                    UserId = user.Id,
                    Name = "Breakfast",
                    CreatedOn = DateTime.Now,
                    Lines = new List<CartLine>
                    {
                        new CartLine { ProductId = "P101", Name = "Red Apple", Qty = 2, UnitPrice = 150 },
                        new CartLine { ProductId = "P201", Name = "Highland Set Yoghurt 80g", Qty = 3, UnitPrice = 70 }
                    }
                };
            }
            FillCart();
            var page = Open<SaveCartViewModel, SaveCartPage>(app);
            var vm = FormsHost.Invoke(() => (SaveCartViewModel)page.BindingContext);
            // The page counts as ready only once exactly one saved cart is listed and already
            // checked. `ContinueAddToCartCommand` then runs against that preselected cart.
            Assert.True(AppFixture.WaitFor(() => vm.SaveCartList != null && vm.SaveCartList.Count == 1 && vm.SaveCartList[0].IsChecked), "listed");
            return (app, vm);
        }

        /// <summary>
        /// Reads the device cart table through the resolved repository and blocks until it is done.
        /// The cast assumes the records come back as a `List&lt;CartItemsTable&gt;`.
        /// </summary>
        private static List<CartItemsTable> CartRows()
        {
            var repository = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            return (List<CartItemsTable>)repository.GetAllRecords().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns the popup at the top of the stack as `T`, or null if the stack is empty or the
        /// top popup is of another type. It is read on the UI thread.
        /// </summary>
        private static T Popup<T>() where T : class
        {
            return FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault() as T);
        }

        /// <summary>
        /// Finds the named `ICommand` property on the popup's binding context by reflection and
        /// executes it with a null parameter on the UI thread. `GetProperty` returns null for an
        /// unknown name, so a misspelled command makes this throw.
        /// </summary>
        private static void Press(object popup, string command)
        {
            FormsHost.Invoke(() =>
            {
                var context = ((Rg.Plugins.Popup.Pages.PopupPage)popup).BindingContext;
                ((ICommand)context.GetType().GetProperty(command).GetValue(context)).Execute(null);
            });
        }

        [Fact]
        public void ContinueAddToCartPutsTheSavedItemsInTheCartAndGoToCartOpensIt()
        {
            var (app, vm) = OpenSavedCart("771000601");

            Run(vm.ContinueAddToCartCommand);
            Assert.True(AppFixture.WaitFor(() => Popup<RepeatOrderSuccessPopup>() != null), "success popup");
            var rows = CartRows();
            // The rows are sorted by item id before comparing, so insertion order does not matter.
            // Quantities are compared as doubles: 2 apples and 3 yoghurts, as saved.
            Assert.Equal(new[] { ("P101", 2.0), ("P201", 3.0) }, rows.OrderBy(r => r.ITEM_ID).Select(r => (r.ITEM_ID, r.CART_ITEM_QTY)));

            // The success popup's go-to command is expected to open the shopping cart page.
            Press(Popup<RepeatOrderSuccessPopup>(), "ICommandGoTo");
            var cart = WaitForPage<ShoppingCartPage>(app);
            var cartVm = FormsHost.Invoke(() => (ShoppingCartViewModel)cart.BindingContext);
            // The cart page must show both lines and 2 × 150 + 3 × 70 = 510.
            Assert.True(AppFixture.WaitFor(() => cartVm.ShoppingCollection.Count == 2 && cartVm.Total == 510), "cart total");
        }

        [Fact]
        public void SavedItemNoLongerSoldShowsTheUnavailablePopupAndConfirmAddsTheRest()
        {
            var (app, vm) = OpenSavedCart("771000602");
            lock (fixture.State.Sync)
            {
                // An inactive product makes the yoghurt unavailable. The `finally` block turns it
                // back on for the other tests.
                fixture.State.Catalog.Product("P201").IsActive = false;
            }
            try
            {
                Run(vm.ContinueAddToCartCommand);
                Assert.True(AppFixture.WaitFor(() => Popup<RepeatOrderUnavailablePopup>() != null), "unavailable popup");
                var popup = Popup<RepeatOrderUnavailablePopup>();
                var popupVm = FormsHost.Invoke(() => (RepeatOrderUnavailableViewModel)popup.BindingContext);
                // This title marks the inactive-product case. The out-of-stock test below expects
                // "Items Unavailable" instead.
                Assert.Equal("Some Products Unavailable", FormsHost.Invoke(() => popupVm.Title));

                // Confirming adds only the lines still on sale, so just the apples reach the cart.
                Press(popup, "ICommandConfirm");
                Assert.True(AppFixture.WaitFor(() => Popup<RepeatOrderSuccessPopup>() != null), "success popup");
                Assert.Equal(new[] { "P101" }, CartRows().Select(r => r.ITEM_ID));

                // Stay closes the popup and keeps the saved carts page.
                Press(Popup<RepeatOrderSuccessPopup>(), "ICommandStayIn");
                // Stay must close every popup, not only the success popup, and leave the saved
                // carts page in front.
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0), "popup closed");
                Assert.IsType<SaveCartPage>(AppFixture.CurrentPage(app));
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    fixture.State.Catalog.Product("P201").IsActive = true;
                }
            }
        }

        [Fact]
        public void SavedItemOutOfStockAtTheStoreIsListedAndConfirmAddsOnlyTheRest()
        {
            var (app, vm) = OpenSavedCart("771000604");
            // One stock key is built per outlet in the form "outletId|P201". The yoghurt then
            // reads as out of stock whichever outlet the shopper uses.
            var keys = fixture.State.Catalog.Outlets.Select(o => o.Id + "|P201").ToList();
            lock (fixture.State.Sync)
            {
                keys.ForEach(k => fixture.State.Stock[k] = 0);
            }
            try
            {
                Run(vm.ContinueAddToCartCommand);
                Assert.True(AppFixture.WaitFor(() => Popup<RepeatOrderUnavailablePopup>() != null), "unavailable popup");
                var popup = Popup<RepeatOrderUnavailablePopup>();
                Assert.Equal("Items Unavailable", FormsHost.Invoke(() => ((RepeatOrderUnavailableViewModel)popup.BindingContext).Title));

                Press(popup, "ICommandConfirm");
                Assert.True(AppFixture.WaitFor(() => Popup<RepeatOrderSuccessPopup>() != null), "success popup");
                Assert.Equal(new[] { "P101" }, CartRows().Select(r => r.ITEM_ID));
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    // Removes exactly the keys added above, whether the test passed or failed.
                    keys.ForEach(k => fixture.State.Stock.Remove(k));
                }
            }
        }

        [Fact]
        public void DeletingAnotherSavedCartKeepsTheChosenCartTheOnlyOneChecked()
        {
            var (app, _) = OpenSavedCart("771000605");
            lock (fixture.State.Sync)
            {
                var first = fixture.State.SavedCarts["SCT771000605"];
                foreach (var name in new[] { "Lunch", "Dinner" })
                {
                    // The two extra carts copy the first cart's user and lines. Their ids are
                    // "Lunch" or "Dinner" plus the first id, so the user now has three saved
                    // carts.
                    fixture.State.SavedCarts[name + first.Id] = new SavedCart { Id = name + first.Id, UserId = first.UserId, Name = name, CreatedOn = DateTime.Now, Lines = first.Lines };
                }
            }
            // The page is opened again so its list is loaded with all three carts.
            var page = Open<SaveCartViewModel, SaveCartPage>(app);
            var vm = FormsHost.Invoke(() => (SaveCartViewModel)page.BindingContext);
            Assert.True(AppFixture.WaitFor(() => vm.SaveCartList != null && vm.SaveCartList.Count == 3), "listed");
            var chosen = FormsHost.Invoke(() => vm.SaveCartList[1]);
            // Checks the middle cart, which should leave it as the only checked one.
            Run(vm.ICheckChangedCommand, chosen);

            // Queues a "yes" for the confirm dialog that the remove command is expected to show.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            Run(vm.ICommandListRemoveButtonTapped, FormsHost.Invoke(() => vm.SaveCartList[2]));
            Assert.True(AppFixture.WaitFor(() => vm.SaveCartList.Count == 2), "deleted");
            // After the third cart is deleted, only the cart chosen before must still be checked.
            Assert.Equal(new[] { chosen.templateName }, FormsHost.Invoke(() => vm.SaveCartList.Where(c => c.IsChecked).Select(c => c.templateName).ToArray()));
        }

        [Fact]
        public void CancellingTheUnavailablePopupAddsNothing()
        {
            var (app, vm) = OpenSavedCart("771000603");
            lock (fixture.State.Sync)
            {
                fixture.State.Catalog.Product("P201").IsActive = false;
            }
            try
            {
                Run(vm.ContinueAddToCartCommand);
                Assert.True(AppFixture.WaitFor(() => Popup<RepeatOrderUnavailablePopup>() != null), "unavailable popup");
                Press(Popup<RepeatOrderUnavailablePopup>(), "ICommandCancel");
                Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0), "popup closed");
                // An absence cannot be polled for, so a short pause gives any late cart write time
                // to land before the table is checked for emptiness.
                System.Threading.Thread.Sleep(300);
                Assert.Empty(CartRows());
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    fixture.State.Catalog.Product("P201").IsActive = true;
                }
            }
        }
    }
}
