using NorteZa.Services.PromotionServices;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Utills.DependencyInjection;

namespace NorteZa.Helpers.Common
{
    /// <summary>
    /// Works out how much of a cart line the promotion's saving applies to (the discountQty sent
    /// with each product to the server and used for the cart's discount total), in base
    /// quantities as the save price is for one.
    /// </summary>
    public static class Calculations
    {
        public static double CalculateDiscountQty(CartItemsTable item)
        {
            var qty = WeightCalcService.WeightCalculation(item.ITEM_MIN_PER_ORDER, item.CART_ITEM_SLAB_QTY, item.CART_ITEM_QTY) / (item.ITEM_BASE_QTY > 0 ? item.ITEM_BASE_QTY : 1);
            return DiscountQty(item.CART_ITEM_PROMO_ISPROMO_APPLICABLE, qty, item.CART_ITEM_PROMO_MIN_QNTY, item.CART_ITEM_PROMO_MAX_QNTY);
        }

        public static double CalculateDiscountQty(ItemsCategoryHomeModel item)
        {
            var qty = WeightCalcService.WeightCalculation(item.ItemMinPerOrder, item.ItemSlab, item.ItemQty) / (item.BaseQty > 0 ? item.BaseQty : 1);
            return DiscountQty(item.IsPromotionApplicable, qty, item.MinPromoQnty, item.MaxPromoQnty);
        }

        /// <summary>
        /// The units the promotion's saving covers (PromotionService.DiscountedQty), or 0 when the
        /// promotion does not apply.
        /// </summary>
        static double DiscountQty(bool isPromotionApplicable, double qty, double minPromoQty, double maxPromoQty)
        {
            return isPromotionApplicable ? PromotionService.DiscountedQty(qty, minPromoQty, maxPromoQty) : 0;
        }

        static IWeightCalcService WeightCalcService => Locator.Instance.Resolve<IWeightCalcService>();
    }
}
