/*
 * Computes cart amounts from checkout product lists: a single line total, the order total with
 * delivery, and the summed discount. Order and discount totals add unitPrice times qty and
 * discount times discountQty over every product, then round by formatting through the current
 * culture's number format and parsing back. Exceptions go back to the caller.
 */
using System;
using System.Collections.Generic;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.UserModule.Delivery.Model;

namespace NorteZa.Services.CalculationServices.CartCalculationService
{
    public class CartCalcService : ICartCalcService
    {
        public CartCalcService()
        {
        }

        public double ItemTotal(double purchaseQty, double baseQty, double unitPrice)
        {
            try
            {
                // unitPrice is quoted per baseQty units; e.g. 500 bought, base 200, price 4.00
                // gives 2.5 × 4.00 = 10.00. Double division by a zero baseQty gives infinity or
                // NaN, not an exception.
                var ItemTotal = (purchaseQty / baseQty) * unitPrice;
                return ItemTotal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// An empty list yields just deliveryCharges; a null list throws at the foreach.
        /// </summary>
        public double TotalCalculation(List<CartCheckoutProductAttributes> productList, double deliveryCharges)
        {
            try
            {
                double unitTotal = 0;
                double discountTotal = 0;

                foreach (CartCheckoutProductAttributes product in productList)
                {
                    unitTotal += (product.unitPrice * product.qty);
                    // Discount is counted per discountQty, separately from qty, so fewer units
                    // than were bought can be discounted.
                    discountTotal += (product.discount * product.discountQty);
                }

                // Example: 2 × 10.00 and 1 × 5.00, one discount of 1.50, delivery 3.00 gives 25.00
                // − 1.50 + 3.00 = 26.50.
                var total = (unitTotal - discountTotal) + deliveryCharges;

                // The N format rounds to the culture's decimal digits, often two, and adds group
                // separators that double.Parse in the same culture reads back; e.g. 1234.567
                // becomes "1,234.57", then 1234.57.
                return double.Parse(string.Format("{0:N}", total));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same computation and rounding as TotalCalculation.
        /// </summary>
        public double TotalValue(List<CartCheckoutProductAttributes> productList, double deliveryCharges)
        {
            try
            {
                double unitTotal = 0;
                double discountTotal = 0;

                foreach (CartCheckoutProductAttributes product in productList)
                {
                    unitTotal += (product.unitPrice * product.qty);
                    discountTotal += (product.discount * product.discountQty);
                }

                var total = (unitTotal - discountTotal) + deliveryCharges;

                return double.Parse(string.Format("{0:N}", total));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sums only the discount part of the order total, rounded the same way; TotalDiscount
        /// below computes the same value.
        /// </summary>
        public double DiscountValue(List<CartCheckoutProductAttributes> productList)
        {
            try
            {
                double discountTotal = 0;

                foreach (CartCheckoutProductAttributes product in productList)
                {
                    discountTotal += (product.discount * product.discountQty);
                }

                var total = discountTotal;

                return double.Parse(string.Format("{0:N}", total));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public double TotalDiscount(List<CartCheckoutProductAttributes> productList)
        {
            try
            {
                double discountTotal = 0;

                foreach (CartCheckoutProductAttributes product in productList)
                {
                    discountTotal += (product.discount * product.discountQty);
                }

                var total = discountTotal;

                return double.Parse(string.Format("{0:N}", total));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
