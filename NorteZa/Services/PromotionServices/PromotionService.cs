using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Helpers.Settings;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorteZa.Services.PromotionServices
{
    /// <summary>
    /// Promotion rules of the cart and the product lists. A promotion saves its save price on
    /// each unit bought inside its quantity range: nothing below the range's minimum, and at most
    /// its maximum units (a bound of 0 means none). Nexus Deals are for Nexus loyalty members;
    /// a shopper who is not one is offered registration.
    /// </summary>
    public class PromotionService : IPromotionService
    {
        public const string NexusDeals = "Nexus Deals";
        public const string RentenorDeals = "Rentenor Deals";

        readonly IWeightCalcService weightCalcService;

        public PromotionService(IWeightCalcService weightCalcService)
        {
            this.weightCalcService = weightCalcService;
        }

        /// <summary>
        /// The saving of the cart lines under Nexus Deals (lines of other promotions are left
        /// out), rounded to cents.
        /// </summary>
        public double CalculateNexusTotalPromotions(List<CartItemsTable> list)
        {
            return TotalSaving(list, NexusDeals);
        }

        public double CalculateRentenorDealsPromotions(List<CartItemsTable> list)
        {
            return TotalSaving(list, RentenorDeals);
        }

        /// <summary>
        /// The save price (text such as "25.00" or "Rs. 25.00"; blank reads as 0) times the units
        /// the saving covers: the smaller of the quantity selected and the discounted quantity,
        /// never below 0.
        /// </summary>
        public double PromotionDiscount(string savePrice, double selectQty, double discountQty)
        {
            var save = savePrice.ExtractPrice().GetValueDouble();
            var covered = Math.Max(0, Math.Min(selectQty, discountQty));
            return save * covered;
        }

        /// <summary>
        /// True when the quantity the taps buy (minimum, then one slab a tap) is within the stock.
        /// </summary>
        public bool CheckAvailableStock(double minimumQty, double numOf_Click, double slab_Value, double available_Stock)
        {
            return weightCalcService.WeightCalculation(minimumQty, slab_Value, numOf_Click) <= available_Stock;
        }

        /// <summary>
        /// True when the quantity is within the most allowed per order; a maximum of 0 or less
        /// means no limit.
        /// </summary>
        public bool CheckMaximum(double purchaseQty, double maxPerOrder)
        {
            return maxPerOrder <= 0 || purchaseQty <= maxPerOrder;
        }

        /// <summary>
        /// Offer Nexus registration when the item is a Nexus Deal, registration is still open to
        /// the shopper and they have not asked not to be reminded.
        /// </summary>
        public bool ShouldShowNexusPopup(ItemsCategoryHomeModel obj)
        {
            return obj != null
                && obj.PromotionName == NexusDeals
                && ShouldKeepActiveNexusButtons()
                && !Settings.NexusMessageDoNotShow;
        }

        public bool ShowPromotionBanner(Promotions promotion)
        {
            return promotion != null
                && HasBanner(promotion.isPromotionApplicable, promotion.promotionLable, promotion.savePrice.ExtractPrice().GetValueDouble(), promotion.promotionPercentage);
        }

        public bool ShowPromoBanner(FeaturedItemspromotions promotion)
        {
            return promotion != null
                && HasBanner(promotion.isApplicable, promotion.label, promotion.savePrice, promotion.percentage);
        }

        /// <summary>
        /// Registration stays open while the shopper is not a Nexus member, the registration fee
        /// is not already in the cart and the phone number is local.
        /// </summary>
        public bool ShouldKeepActiveNexusButtons()
        {
            return !Settings.RegisteredWithNexus && !Settings.NexusItemAddedToCart && !Settings.IsForeignNumber;
        }

        double TotalSaving(List<CartItemsTable> list, string promotionName)
        {
            if (list == null)
            {
                return 0;
            }
            var total = list.Where(row => row != null && row.CART_ITEM_PROMO_ISPROMO_APPLICABLE && row.CART_ITEM_PROMO_NAME == promotionName)
                .Sum(row =>
                {
                    var qty = weightCalcService.WeightCalculation(row.ITEM_MIN_PER_ORDER, row.CART_ITEM_SLAB_QTY, row.CART_ITEM_QTY);
                    return PromotionDiscount(row.CART_ITEM_PROMO_SAVE_PRICE, qty, DiscountedQty(qty, row.CART_ITEM_PROMO_MIN_QNTY, row.CART_ITEM_PROMO_MAX_QNTY));
                });
            return Math.Round(total, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Units the promotion covers: none below the minimum, at most the maximum.
        /// </summary>
        public static double DiscountedQty(double qty, double minPromoQty, double maxPromoQty)
        {
            if (qty <= 0 || (minPromoQty > 0 && qty < minPromoQty))
            {
                return 0;
            }
            return maxPromoQty > 0 ? Math.Min(qty, maxPromoQty) : qty;
        }

        /// <summary>
        /// A banner shows for an applicable promotion with a label, a saving or a percentage.
        /// </summary>
        static bool HasBanner(bool applicable, string label, double savePrice, string percentage)
        {
            return applicable
                && (!string.IsNullOrWhiteSpace(label) || savePrice > 0 || percentage.GetValueDouble() > 0);
        }
    }
}
