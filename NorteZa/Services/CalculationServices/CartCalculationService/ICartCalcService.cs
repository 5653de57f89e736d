/*
 * Cart total contract with a per-item total from quantities and unit price, plus list-wide totals
 * and discounts, each returned as a double.
 */
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.UserModule.Delivery.Model;
using System.Collections.Generic;

namespace NorteZa.Services.CalculationServices.CartCalculationService
{
    public interface ICartCalcService
    {
        double ItemTotal(double purchaseQty, double baseQty, double unitPrice);
        double TotalCalculation(List<CartCheckoutProductAttributes> productList, double deliveryCharges);
        double TotalDiscount(List<CartCheckoutProductAttributes> productList);
        /// <summary>
        /// This has the same signature as TotalCalculation, and only an implementation tells the
        /// two apart.
        /// </summary>
        double TotalValue(List<CartCheckoutProductAttributes> productList, double deliveryCharges);
        double DiscountValue(List<CartCheckoutProductAttributes> productList);
    }
}
