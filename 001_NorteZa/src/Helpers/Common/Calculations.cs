using System;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Utills.DependencyInjection;

namespace NorteZa.Helpers.Common
{
    /// <summary>
    /// Works out how much of a cart line the promotion's saving applies to (the discountQty sent
    /// with each product to the server and used for the cart's discount total).
    /// </summary>
    public static class Calculations
    {
        public static double CalculateDiscountQty(CartItemsTable item)
        {
            var qty = WeightCalcService.WeightCalculation(item.ITEM_MIN_PER_ORDER, item.CART_ITEM_SLAB_QTY, item.CART_ITEM_QTY);
            return DiscountQty(item.CART_ITEM_PROMO_ISPROMO_APPLICABLE, qty, item.CART_ITEM_PROMO_MIN_QNTY, item.CART_ITEM_PROMO_MAX_QNTY);
        }

        public static double CalculateDiscountQty(ItemsCategoryHomeModel item)
        {
            var qty = WeightCalcService.WeightCalculation(item.ItemMinPerOrder, item.ItemSlab, item.ItemQty);
            return DiscountQty(item.IsPromotionApplicable, qty, item.MinPromoQnty, item.MaxPromoQnty);
        }

        /// <summary>
        /// The quantity bought, when the promotion applies and the quantity reaches its minimum,
        /// capped at the promotion's maximum; otherwise 0. A minimum or maximum of 0 means none.
        /// For example, 5 bought with a range of 2 to 3 gives 3, and 1 bought gives 0.
        /// </summary>
        static double DiscountQty(bool isPromotionApplicable, double qty, double minPromoQty, double maxPromoQty)
        {
            if (!isPromotionApplicable || qty <= 0)
            {
                return 0;
            }
            if (minPromoQty > 0 && qty < minPromoQty)
            {
                return 0;
            }
            return maxPromoQty > 0 ? Math.Min(qty, maxPromoQty) : qty;
        }

        static IWeightCalcService WeightCalcService => Locator.Instance.Resolve<IWeightCalcService>();
    }
}
