/*
 * Runs end-to-end cart scenarios on a signed-in app: totals with a promotion, quantity changes and
 * removal, stock and per-order limits, going to checkout, server-side validation marks, saved
 * carts, clearing the cart, and a refused validation. Each test signs in with its own phone
 * digits, fills the device cart with FillCart, opens the cart page through OpenCart, then runs
 * view-model commands and polls for the outcome. Results are checked on the view model, in the
 * shared UserDialogs log, on the current page, and in the fixture's server State read under its
 * Sync lock. UserDialogs.Log and the fixture are shared across tests, so counts are taken before
 * an action and compared after it.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.View;
using NorteZa.PartialViews.Popups.SaveCartPopups;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.Cart.CartSteps;

namespace NorteZa.Tests.Cart
{
    /// <summary>
    /// xUnit gives every class in the "app" collection one shared AppFixture and runs those classes
    /// one at a time, which keeps the shared dialog log and server state from being used by two
    /// tests at once.
    /// </summary>
    [Collection("app")]
    public class CartTests
    {
        private readonly AppFixture fixture;

        public CartTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Opens the cart page and waits until its collection holds exactly the given number of
        /// lines.
        /// </summary>
        private ShoppingCartViewModel OpenCart(App app, int lines)
        {
            var page = Open<ShoppingCartViewModel, ShoppingCartPage>(app);
            var vm = FormsHost.Invoke(() => (ShoppingCartViewModel)page.BindingContext);
            Assert.True(AppFixture.WaitFor(() => vm.ShoppingCollection.Count == lines), "cart lines");
            // The page loads the stored cart on Initialize and again on appearing; let both finish.
            System.Threading.Thread.Sleep(500);
            return vm;
        }

        /// <summary>
        /// Counts logged alerts whose message contains the text; a null message counts as empty.
        /// The log is never cleared here, so callers compare counts or look for text that only
        /// their own test produces.
        /// </summary>
        private static int Alerts(string text)
        {
            return UserDialogs.Log.Count(r => r.Kind == "alert" && (r.Message ?? "").Contains(text));
        }

        [Fact]
        public void CartShowsStoredLinesWithPromotionTotalsAndFollowsQuantityAndRemoval()
        {
            var app = StartSignedIn(fixture, "771000401");
            var milk = Row("P200", "Highland Fresh Milk 1l", 480, 3);
            milk.CART_ITEM_PROMO_ISPROMO_APPLICABLE = true;
            milk.CART_ITEM_PROMO_ID = "PR2";
            milk.CART_ITEM_PROMO_SAVE_PRICE = "40";
            milk.CART_ITEM_PROMO_MIN_QNTY = 2;
            milk.CART_ITEM_PROMO_MAX_QNTY = 6;
            FillCart(milk, Row("P101", "Red Apple", 150, 2));
            var vm = OpenCart(app, 2);

            // Expected: 480 × 3 + 150 × 2 = 1740 subtotal, a saving of 40 on each of the 3 milk
            // units (inside the 2 to 6 promotion range) = 120, and 1740 − 120 = 1620.
            Assert.Equal(1740.0, FormsHost.Invoke(() => vm.ShoppingCartSubTotal), 6);
            Assert.Equal(120.0, FormsHost.Invoke(() => vm.TotalDiscount), 6);
            Assert.Equal(1620.0, FormsHost.Invoke(() => vm.Total), 6);

            var milkLine = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P200"));
            Run(vm.IncreaseQtyCommand, milkLine);
            // Four milk units: 1920 + 300 = 2220, with a saving of 4 × 40 = 160.
            Assert.True(AppFixture.WaitFor(() => vm.Total == 2220 - 160), "after +1");
            Assert.Equal(4, FormsHost.Invoke(() => milkLine.ItemDisplayQty));

            var apple = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P101"));
            Run(vm.RemoveItemCommand, apple);
            // With the apples gone, the subtotal is 4 × 480 = 1920.
            Assert.True(AppFixture.WaitFor(() => vm.ShoppingCollection.Count == 1 && vm.ShoppingCartSubTotal == 1920), "after remove");

            // The stored cart follows: a fresh open shows the changed quantity and no apple.
            FormsHost.Invoke(() => vm.LoadCartAsync());
            Assert.True(AppFixture.WaitFor(() => vm.ShoppingCollection.Count == 1 && vm.ShoppingCollection[0].ItemQty == 4), "stored");
        }

        /// <summary>Opens the item from search and taps its add button as often as given.</summary>
        private static void AddOnItemPage(App app, string text, string itemId, int taps)
        {
            var detail = NorteZa.Tests.Home.ItemDetailTests.OpenFromSearch(app, text, itemId);
            // After each tap, waits until the stored cart holds exactly i units, so taps never
            // overlap.
            for (int i = 1; i <= taps; i++)
            {
                Run(detail.AddItemCommand);
                Assert.True(AppFixture.WaitFor(() => NorteZa.Tests.Home.ItemDetailTests.CartQty(itemId) == i), itemId + " tap " + i);
            }
        }

        [Fact]
        public void DecreasingTheLastUnitRemovesTheLineAndStockAndTheOrderLimitCapIncreases()
        {
            var app = StartSignedIn(fixture, "771000402");
            var yoghurt = Row("P201", "Highland Set Yoghurt 80g", 70, 1);
            // With stock at 2, the second increase below is allowed and the third is refused.
            yoghurt.CART_ITEM_AVAILABLE_STOCK = 2;
            FillCart(yoghurt, Row("P101", "Red Apple", 150, 1));
            var vm = OpenCart(app, 2);
            var line = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P201"));

            Run(vm.IncreaseQtyCommand, line);
            // 2 × 70 + 150 = 290.
            Assert.True(AppFixture.WaitFor(() => line.ItemQty == 2 && vm.Total == 290));
            Run(vm.IncreaseQtyCommand, line);
            // The refusal shows a toast whose message ends with the stock figure, 2, and the
            // quantity stays at 2.
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(r => r.Kind == "toast" && r.Message.EndsWith("2"))), "stock toast");
            Assert.Equal(2, FormsHost.Invoke(() => line.ItemQty));

            var apple = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P101"));
            Run(vm.DecreaseQtyCommand, apple);
            // Decreasing a line from 1 removes it; what is left is 2 × 70 = 140.
            Assert.True(AppFixture.WaitFor(() => vm.ShoppingCollection.Count == 1 && vm.Total == 140), "apple gone");

            // Butter cake, at most 3 a order, and three taps (1.5 kg) of bananas from their pages,
            // with the store's banana stock as the catalogue has it.
            lock (fixture.State.Sync)
            {
                // The fixture's stock entry for P100 at O1 is removed, so the catalogue's own
                // stock figure applies to the banana pages.
                fixture.State.Stock.Remove("O1|P100");
            }
            AddOnItemPage(app, "butter cake", "P301", 3);
            AddOnItemPage(app, "banana", "P100", 3);
            // Three lines: the yoghurt, the cake and the bananas.
            vm = OpenCart(app, 3);
            var cake = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P301"));
            var banana = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P100"));
            // Three taps show 1.5, so each tap adds half a unit of display quantity; one more
            // increase below gives 2.
            Assert.Equal(1.5, FormsHost.Invoke(() => banana.ItemDisplayQty));
            Run(vm.IncreaseQtyCommand, cake);
            Assert.True(AppFixture.WaitFor(() => Alerts("You can add at most 3 Items.") > 0), "order limit");
            // The per-order limit alert leaves the cake at 3.
            Assert.Equal(3, FormsHost.Invoke(() => cake.ItemQty));
            Run(vm.IncreaseQtyCommand, banana);
            Assert.True(AppFixture.WaitFor(() => banana.ItemDisplayQty == 2), "2 kg");
        }

        [Fact]
        public void GoToPaymentWithAValidCartOpensPickupCheckout()
        {
            var app = StartSignedIn(fixture, "771000403");
            Assert.Equal("Pickup", FormsHost.Invoke(() => NorteZa.Helpers.Settings.Settings.deliveryOptionFlag));
            FillCart(Row("P101", "Red Apple", 150, 2));
            var vm = OpenCart(app, 1);

            Run(vm.GoToPaymentTapCommand);
            WaitForPage<CheckoutClickNCollectPage>(app);
        }

        [Fact]
        public void ServerValidationMarksHolidayLiquorAndOverLimitLinesAndStopsCheckout()
        {
            var app = StartSignedIn(fixture, "771000404");
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            lock (fixture.State.Sync)
            {
                // Today is marked as a holiday for tomatoes; the finally block removes the mark so
                // later tests in the shared fixture are not affected.
                fixture.State.Catalog.Product("P111").Holidays.Add(today);
            }
            try
            {
                // Tomato is not sold today, yoghurt is over its 24 a order, beer needs a date of birth.
                FillCart(Row("P111", "Tomato 500g", 220, 1), Row("P201", "Highland Set Yoghurt 80g", 70, 25), Row("P500", "Lager Beer 625ml", 520, 1), Row("P101", "Red Apple", 150, 1));
                var vm = OpenCart(app, 4);
                // Earlier tests may have logged the same alert, so the count before the tap is the
                // baseline.
                var before = Alerts("marked items");

                Run(vm.GoToPaymentTapCommand);
                Assert.True(AppFixture.WaitFor(() => Alerts("marked items") > before), "alert");
                FormsHost.Invoke(() =>
                {
                    var lines = vm.ShoppingCollection.ToDictionary(i => i.ItemCode);
                    Assert.True(lines["P111"].IsHoliday);
                    Assert.True(lines["P201"].IsExceedMaxQty);
                    // The beer line is expected to carry the over-limit mark as well, even at
                    // quantity 1.
                    Assert.True(lines["P500"].IsExceedMaxQty);
                    Assert.False(lines["P101"].IsHoliday || lines["P101"].IsExceedMaxQty);
                    Assert.True(vm.HasIssues);
                });
                // Checkout must not open while lines are marked.
                Assert.IsType<ShoppingCartPage>(AppFixture.CurrentPage(app));

                // Lowering the quantity clears the over-limit mark.
                var yoghurt = FormsHost.Invoke(() => vm.ShoppingCollection.First(i => i.ItemCode == "P201"));
                Run(vm.DecreaseQtyCommand, yoghurt);
                // One decrease brings the yoghurt from 25 to 24, inside the limit, and its mark
                // clears.
                Assert.True(AppFixture.WaitFor(() => !yoghurt.IsExceedMaxQty && yoghurt.ItemQty == 24));
            }
            finally
            {
                lock (fixture.State.Sync)
                {
                    fixture.State.Catalog.Product("P111").Holidays.Remove(today);
                }
            }
        }

        [Fact]
        public void SaveCartAsNamedListThenSeeItAndRemoveItWithConfirm()
        {
            var app = StartSignedIn(fixture, "771000405");
            FillCart(Row("P101", "Red Apple", 150, 2), Row("P201", "Highland Set Yoghurt 80g", 70, 3));
            var vm = OpenCart(app, 2);

            Run(vm.SaveCartCommand);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is SaveCartPopup), "save popup");
            var popupVm = FormsHost.Invoke(() => (SaveCartPopupViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext);

            // An empty name keeps the popup open with its error.
            Run(popupVm.ICommandRepeatYes);
            // Confirming with no name shows the error and leaves the popup on top of the stack.
            Assert.True(AppFixture.WaitFor(() => popupVm.IsErrorMessageVisible), "name required");
            Assert.IsType<SaveCartPopup>(FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault()));

            FormsHost.Invoke(() => popupVm.SaveNameEntryValues = "Weekly");
            Run(popupVm.ICommandRepeatYes);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(r => r.Kind == "toast" && r.Message.Contains("Weekly"))), "saved toast");
            lock (fixture.State.Sync)
            {
                var cart = fixture.State.SavedCarts.Values.Single(c => c.Name == "Weekly");
                // The server's saved cart holds the same product ids and quantities as the device
                // cart; the lines are sorted by id so the comparison does not depend on their
                // order.
                Assert.Equal(new[] { ("P101", 2.0), ("P201", 3.0) }, cart.Lines.OrderBy(l => l.ProductId).Select(l => (l.ProductId, l.Qty)));
            }

            Run(vm.SavedCartsCommand);
            var savedPage = WaitForPage<SaveCartPage>(app);
            var saved = FormsHost.Invoke(() => (SaveCartViewModel)savedPage.BindingContext);
            // Waits for exactly one saved cart and for the empty-list flag to be off.
            Assert.True(AppFixture.WaitFor(() => saved.SaveCartList != null && saved.SaveCartList.Count == 1 && !saved.IsEmptyList), "listed");
            var entry = FormsHost.Invoke(() => saved.SaveCartList[0]);
            Assert.Equal("Weekly", entry.templateName);

            // Cancel keeps it; yes removes it on the server and empties the list.
            UserDialogs.ConfirmAnswers.Enqueue(false);
            Run(saved.ICommandListRemoveButtonTapped, entry);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(r => r.Kind == "confirm" && r.Message.Contains("remove the saved cart"))));
            lock (fixture.State.Sync)
            {
                Assert.Contains(fixture.State.SavedCarts.Values, c => c.Name == "Weekly");
            }
            // The second removal is confirmed with yes, which removes the saved cart on the server
            // and empties the list.
            UserDialogs.ConfirmAnswers.Enqueue(true);
            Run(saved.ICommandListRemoveButtonTapped, entry);
            Assert.True(AppFixture.WaitFor(() => saved.IsEmptyList), "emptied");
            lock (fixture.State.Sync)
            {
                Assert.DoesNotContain(fixture.State.SavedCarts.Values, c => c.Name == "Weekly");
            }
        }
        [Fact]
        public void ClearCartAsksFirstAndOnlyYesEmptiesTheStoredCart()
        {
            var app = StartSignedIn(fixture, "771000406");
            FillCart(Row("P101", "Red Apple", 150, 2), Row("P201", "Highland Set Yoghurt 80g", 70, 1));
            var vm = OpenCart(app, 2);

            // The first confirm is answered no; the number of confirms logged so far is the
            // baseline for spotting the new one.
            UserDialogs.ConfirmAnswers.Enqueue(false);
            var asked = UserDialogs.Log.Count(r => r.Kind == "confirm");
            Run(vm.ClearCartCommand);
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Count(r => r.Kind == "confirm") > asked), "asked");
            // Gives a wrongly applied clear time to show before checking that both lines are still
            // there.
            System.Threading.Thread.Sleep(200);
            Assert.Equal(2, FormsHost.Invoke(() => vm.ShoppingCollection.Count));

            UserDialogs.ConfirmAnswers.Enqueue(true);
            Run(vm.ClearCartCommand);
            // After yes, the cart is empty and the total is 0.
            Assert.True(AppFixture.WaitFor(() => vm.IsShoppingCartEmpty && vm.Total == 0), "emptied");
            // Reloading shows that the stored cart was emptied too, not just the view model.
            FormsHost.Invoke(() => vm.LoadCartAsync());
            System.Threading.Thread.Sleep(200);
            Assert.True(FormsHost.Invoke(() => vm.IsShoppingCartEmpty));
        }

        [Fact]
        public void ValidationRefusalWithoutItemErrorsShowsTheServersMessage()
        {
            var app = StartSignedIn(fixture, "771000407");
            // The pickup store the device remembers has since closed.
            FormsHost.Invoke(() => NorteZa.Helpers.Settings.Settings.outletIdFlag = "O9");
            FillCart(Row("P101", "Red Apple", 150, 1));
            var vm = OpenCart(app, 1);

            Run(vm.GoToPaymentTapCommand);
            // The alert shows the server's own message text.
            Assert.True(AppFixture.WaitFor(() => Alerts("Unknown pickup store.") > 0), "server message");
            Assert.IsType<ShoppingCartPage>(AppFixture.CurrentPage(app));
            // The refusal carries no item errors, so no line is marked and HasIssues stays false
            // while the cart page stays shown.
            Assert.False(FormsHost.Invoke(() => vm.HasIssues));
        }
    }
}
