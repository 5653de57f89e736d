/*
 * Checks the app's smaller services one rule at a time. These are weight and tap arithmetic,
 * promotion savings and stock limits, the countdown timer, the liquor time window read from
 * settings, and cart rows stored through the repository. The weight and promotion services are
 * plain objects built here, and the promotion service uses the same weight service. The time and
 * database tests go through static settings and the Locator, so they depend on the shared fixture
 * and on App's static constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.CountdownService;
using NorteZa.Services.DBServices;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.PromotionServices;
using NorteZa.Services.RepositoryServices;
using NorteZa.Services.TimeService;
using NorteZa.Utills.DependencyInjection;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;

namespace NorteZa.Tests.Services
{
    [Collection("app")]
    public class ServiceRulesTests
    {
        private readonly AppFixture fixture;
        private readonly WeightCalcService weights = new WeightCalcService();
        private readonly PromotionService promotions;

        public ServiceRulesTests(AppFixture fixture)
        {
            this.fixture = fixture;
            promotions = new PromotionService(weights);
        }

        [Fact]
        public void WeightsFollowMinimumThenOneSlabPerTap()
        {
            // The first tap gives the minimum and each further tap adds one slab, so three taps
            // give 500 + 2 × 250 = 1000.
            Assert.Equal(1000, weights.WeightCalculation(500, 250, 3));
            Assert.Equal(0, weights.WeightCalculation(500, 250, 0));
            Assert.Equal(3, weights.ItemClickCount(1000, 500, 250));
            // Taps are counted back from a weight: (1000 − 500) / 250 + 1 = 3. A weight of 900
            // also gives 3, so a partial slab counts as a whole tap.
            Assert.Equal(3, weights.ItemClickCount(900, 500, 250));
            Assert.Equal(3, weights.ItemClickCount(3, 1, 1));
            Assert.Equal(0, weights.ItemClickCount(0, 500, 250));
            // 0.75 × 4 = 3.
            Assert.Equal(3, weights.LiquorCalculation(0.75, 4));
        }

        [Fact]
        public void PromotionsSaveOnlyInsideTheirRangeAndOnlyForTheirOwnName()
        {
            var nexus = new CartItemsTable
            {
                ITEM_ID = "P1", CART_ITEM_QTY = 5, ITEM_MIN_PER_ORDER = 1, CART_ITEM_SLAB_QTY = 1,
                CART_ITEM_PROMO_NAME = PromotionService.NexusDeals, CART_ITEM_PROMO_ISPROMO_APPLICABLE = true,
                CART_ITEM_PROMO_MIN_QNTY = 2, CART_ITEM_PROMO_MAX_QNTY = 3, CART_ITEM_PROMO_SAVE_PRICE = "10.50"
            };
            var rentenorBelowMinimum = new CartItemsTable
            {
                ITEM_ID = "P2", CART_ITEM_QTY = 1, ITEM_MIN_PER_ORDER = 1, CART_ITEM_SLAB_QTY = 1,
                CART_ITEM_PROMO_NAME = PromotionService.RentenorDeals, CART_ITEM_PROMO_ISPROMO_APPLICABLE = true,
                CART_ITEM_PROMO_MIN_QNTY = 2, CART_ITEM_PROMO_MAX_QNTY = 0, CART_ITEM_PROMO_SAVE_PRICE = "20.00"
            };
            var notApplicable = new CartItemsTable
            {
                ITEM_ID = "P3", CART_ITEM_QTY = 4, ITEM_MIN_PER_ORDER = 1, CART_ITEM_SLAB_QTY = 1,
                CART_ITEM_PROMO_NAME = PromotionService.NexusDeals, CART_ITEM_PROMO_ISPROMO_APPLICABLE = false,
                CART_ITEM_PROMO_SAVE_PRICE = "99.00"
            };
            var cart = new List<CartItemsTable> { nexus, rentenorBelowMinimum, notApplicable };

            // Only the applicable Nexus row counts, and only up to its maximum of 3 units, so 3 ×
            // 10.50 = 31.5 although the cart holds 5. The 99.00 row is left out because its
            // promotion is not applicable.
            Assert.Equal(31.5, promotions.CalculateNexusTotalPromotions(cart));
            // The Rentenor row has 1 unit, which is under its minimum of 2, so it saves nothing.
            Assert.Equal(0, promotions.CalculateRentenorDealsPromotions(cart));
            Assert.Equal(0, promotions.CalculateNexusTotalPromotions(null));
            // 37.5 is 12.50 × 3, with the price read from a string that carries a prefix.
            Assert.Equal(37.5, promotions.PromotionDiscount("Rs. 12.50", 4, 3));
        }

        [Fact]
        public void StockAndMaximumChecks()
        {
            // The 500 minimum plus 2 slabs of 250 reaches 1000, exactly the stock, and that is
            // allowed. A fourth tap would need 1250.
            Assert.True(promotions.CheckAvailableStock(500, 3, 250, 1000));
            Assert.False(promotions.CheckAvailableStock(500, 4, 250, 1000));
            Assert.True(promotions.CheckMaximum(5, 5));
            Assert.False(promotions.CheckMaximum(6, 5));
            // A maximum of 0 means there is no limit.
            Assert.True(promotions.CheckMaximum(6, 0));
        }

        [Fact]
        public void CountdownTicksUntilStopped()
        {
            var countdown = new CountdownService { Interval = TimeSpan.FromMilliseconds(50) };
            var ticks = 0;
            countdown.Start(() =>
            {
                if (++ticks == 5)
                {
                    countdown.Stop();
                }
            });

            Assert.True(SpinWait.SpinUntil(() => !countdown.IsRunning, 5000));
            // The callback stopped the countdown; waiting a few more intervals shows that no
            // further ticks arrive.
            Thread.Sleep(200);
            Assert.Equal(5, ticks);

            // A new start replaces the callback of the one running.
            var first = 0;
            var second = 0;
            countdown.Start(() => first++);
            // This start comes before the first callback fires and replaces it, so only the second
            // counter moves.
            countdown.Start(() => second++);
            Thread.Sleep(300);
            countdown.Stop();
            Assert.Equal(0, first);
            Assert.True(second > 0);
        }

        [Fact]
        public void LiquorTimeWindowIncludesBothEnds()
        {
            // Fresh settings keep values from other tests out of the liquor window.
            fixture.FreshSettings();
            var time = new TimeService();
            // Dates are written as MM/dd/yyyy with the invariant culture, in the same form as
            // createDayDetail below.
            var today = DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            AppSettings.liquorStartTimeDetail = "08:00";
            AppSettings.liquorEndTimeDetail = "22:00";

            // Both ends of the 08:00–22:00 window count. One minute past either end does not, and
            // neither does a time on another day or an empty value.
            AppSettings.createDayDetail = today + " 08:00";
            Assert.True(time.checkCreateDate());
            AppSettings.createDayDetail = today + " 22:00";
            Assert.True(time.checkCreateDate());
            AppSettings.createDayDetail = today + " 22:01";
            Assert.False(time.checkCreateDate());
            AppSettings.createDayDetail = today + " 07:59";
            Assert.False(time.checkCreateDate());
            AppSettings.createDayDetail = DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 12:00";
            Assert.False(time.checkCreateDate());
            AppSettings.createDayDetail = string.Empty;
            Assert.False(time.checkCreateDate());

            var now = DateTime.Now;
            // Between 01:00 and 22:59, a window of one hour on each side stays within the same
            // day; at other hours this step is skipped.
            if (now.Hour >= 1 && now.Hour <= 22)
            {
                AppSettings.liquorStartTimeDetail = now.AddHours(-1).ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                AppSettings.liquorEndTimeDetail = now.AddHours(1).ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                Assert.True(time.checkCurrentTime());
            }
            // A window across midnight never matches; a bad setting is outside.
            AppSettings.liquorStartTimeDetail = "23:59";
            AppSettings.liquorEndTimeDetail = "00:00";
            Assert.False(time.checkCurrentTime());
            AppSettings.liquorStartTimeDetail = "8am";
            Assert.False(time.checkCurrentTime());
        }

        [Fact]
        public void CartRowsRoundTripThroughTheDatabaseFile()
        {
            RuntimeHelpers.RunClassConstructor(typeof(App).TypeHandle);
            var repository = Locator.Instance.Resolve<IRepositoryService<CartItemsTable>>();
            // A new id on each run stops rows that earlier runs left in the database file from
            // matching.
            var id = "RT-" + Guid.NewGuid().ToString("N");
            var row = new CartItemsTable
            {
                ITEM_ID = id, ITEM_NAME = "Basmati rice 1 kg", CART_ITEM_QTY = 3, CART_ITEM_PRICE = 420.5,
                CART_ITEM_PROMO_NAME = PromotionService.NexusDeals, CART_ITEM_PROMO_ISPROMO_APPLICABLE = true
            };

            Assert.True(repository.Insert(row).GetAwaiter().GetResult());
            // The repository wrote to the file named by NORTEZA_DB_PATH.
            Assert.True(File.Exists(Environment.GetEnvironmentVariable("NORTEZA_DB_PATH")));

            // Read back through a connection of its own.
            var reader = new RepositoryService<CartItemsTable>(new DatabaseService());
            // This second repository uses its own DatabaseService, so it reads back from the file
            // and not through the first repository's connection.
            var stored = reader.Get(r => r.ITEM_ID == id).GetAwaiter().GetResult();
            Assert.NotNull(stored);
            Assert.Equal("Basmati rice 1 kg", stored.ITEM_NAME);
            Assert.Equal(3, stored.CART_ITEM_QTY);
            Assert.Equal(420.5, stored.CART_ITEM_PRICE);
            Assert.True(stored.CART_ITEM_PROMO_ISPROMO_APPLICABLE);

            stored.CART_ITEM_QTY = 4;
            Assert.True(repository.Update(stored).GetAwaiter().GetResult());
            // The update made through the first repository can be read through the second one.
            Assert.Equal(4, reader.Get(r => r.ITEM_ID == id).GetAwaiter().GetResult().CART_ITEM_QTY);

            Assert.True(repository.Remove(stored).GetAwaiter().GetResult());
            Assert.Null(reader.Get(r => r.ITEM_ID == id).GetAwaiter().GetResult());
        }
    }
}
