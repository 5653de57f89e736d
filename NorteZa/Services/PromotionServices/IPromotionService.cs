/*
 * Declares promotion and limit calculations. They cover Nexus and deals promotion totals over cart
 * rows, a per-item discount, stock and maximum-quantity checks, and flags that decide whether
 * popups, banners and Nexus buttons show.
 */
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using System.Collections.Generic;

namespace NorteZa.Services.PromotionServices
{
    public interface IPromotionService
    {
        double CalculateNexusTotalPromotions(List<CartItemsTable> list);
        double CalculateRentenorDealsPromotions(List<CartItemsTable> list);
        double PromotionDiscount(string savePrice, double selectQty, double discountQty);

        bool CheckAvailableStock(double minimumQty, double numOf_Click, double slab_Value, double available_Stock);
        bool CheckMaximum(double purchaseQty, double maxPerOrder);
        bool ShouldShowNexusPopup(ItemsCategoryHomeModel obj);
        bool ShowPromotionBanner(Promotions promotion);
        bool ShowPromoBanner(FeaturedItemspromotions promotion);

        bool ShouldKeepActiveNexusButtons();
    }
}
