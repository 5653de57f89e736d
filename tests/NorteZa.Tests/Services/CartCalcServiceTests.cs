/*
 * Arithmetic checks on the cart calculation service, with no app or server needed. The second test
 * works out as follows: 250 × 3 + 100.333 = 850.333. The discount of 50 on each of 2 discounted
 * units removes 100, which leaves 750.333. Adding 150 for delivery gives 900.333, rounded to
 * 900.33.
 */
using System.Collections.Generic;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Services.CalculationServices.CartCalculationService;
using Xunit;

namespace NorteZa.Tests.Services
{
    public class CartCalcServiceTests
    {
        private readonly CartCalcService service = new CartCalcService();

        [Fact]
        public void ItemTotalPricesThePurchasedShareOfTheBaseQuantity()
        {
            // 500 of a base quantity of 1000 at 4.0 costs half of 4.0. Three of a base quantity of
            // 1 at 250 costs 750.
            Assert.Equal(2.0, service.ItemTotal(500, 1000, 4.0), 6);
            Assert.Equal(750.0, service.ItemTotal(3, 1, 250.0), 6);
        }

        [Fact]
        public void TotalTakesDiscountsPerDiscountedQuantityThenAddsDeliveryAndRounds()
        {
            var products = new List<CartCheckoutProductAttributes>
            {
                new CartCheckoutProductAttributes { unitPrice = 250, qty = 3, discount = 50, discountQty = 2 },
                new CartCheckoutProductAttributes { unitPrice = 100.333, qty = 1, discount = 0, discountQty = 0 },
            };

            Assert.Equal(100.0, service.TotalDiscount(products), 6);
            Assert.Equal(100.0, service.DiscountValue(products), 6);
            Assert.Equal(900.33, service.TotalCalculation(products, 150), 6);
            Assert.Equal(750.33, service.TotalValue(products, 0), 6);
            // An empty cart leaves only the delivery charge.
            Assert.Equal(150.0, service.TotalCalculation(new List<CartCheckoutProductAttributes>(), 150), 6);
        }
    }
}
