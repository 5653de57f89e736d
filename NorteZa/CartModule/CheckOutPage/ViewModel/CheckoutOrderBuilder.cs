/*
 * Turns each locally stored cart row into a product line and combines these lines with the summary
 * model's amounts and choices to make one checkout request. Order type, address or outlet and
 * currency are taken from Settings. The payment view models call it with the payment method
 * ("Card" or "Cash") and then send the result through PlaceMyOrder. The card path also overwrites
 * the currency and points fields before sending. The builder makes no network call, and the shown
 * code only reads the cart rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers.Common;
using NorteZa.Helpers.Settings;
using NorteZa.Services.CalculationServices.WeightCalculationService;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Builds the checkout request (order-service/checkout) from the cart rows kept on the device
    /// and the amounts, time slot and refund choice collected on the checkout pages. Delivery or
    /// pickup, address and outlet come from Settings.
    /// </summary>
    public static class CheckoutOrderBuilder
    {
        public static async Task<CartCheckoutRequestModel> BuildAsync(IViewModelRepositoryService<CartItemsRepositoryService> cartItems,
            IWeightCalcService weightCalc, CartAmountSummaryModel amounts, string paymentMethodId)
        {
            // The `as` cast turns a null result, or a non-List result, into an empty list. The
            // request then carries no products instead of throwing.
            var rows = (await cartItems.GetAllRecords() as List<CartItemsTable>) ?? new List<CartItemsTable>();
            var products = new List<CartCheckoutProductAttributes>();
            foreach (var row in rows)
            {
                // Quantity comes from the weight calculation service. The discount is the parsed
                // promo save price only when the promo applies and the text parses: with a promo,
                // "12.5" gives 12.5 and "abc" gives 0. promotionId is null when no promo applies,
                // and "" when a promo applies but has no ID.
                products.Add(new CartCheckoutProductAttributes
                {
                    id = row.ITEM_ID,
                    qty = weightCalc.WeightCalculation(row.ITEM_MIN_PER_ORDER, row.CART_ITEM_SLAB_QTY, row.CART_ITEM_QTY),
                    unitPrice = row.CART_ITEM_PRICE,
                    discount = row.CART_ITEM_PROMO_ISPROMO_APPLICABLE && double.TryParse(row.CART_ITEM_PROMO_SAVE_PRICE, out var save) ? save : 0,
                    discountQty = Calculations.CalculateDiscountQty(row),
                    promotionId = row.CART_ITEM_PROMO_ISPROMO_APPLICABLE ? (row.CART_ITEM_PROMO_ID ?? "") : null,
                    isLiquor = row.ISLIQUOR_AVAILABLE
                });
            }
            // A null summary is replaced by an empty model so the property reads below don't
            // throw. Every amount and choice then goes out with its default value.
            amounts = amounts ?? new CartAmountSummaryModel();
            // Only the exact string "Pickup" means pickup. Any other value, including null, builds
            // a delivery order.
            bool pickup = Settings.deliveryOptionFlag == "Pickup";
            // Pickup sends the outlet ID with an empty address, and delivery sends the address ID
            // with an empty store. The currency rate is always 1 here, and the card path replaces
            // both currency fields after the build.
            return new CartCheckoutRequestModel
            {
                products = products,
                deliveryCharge = amounts.DeliveryCharge,
                totalDiscount = amounts.TotalDiscount,
                totalAmount = amounts.Total,
                deliveryAddressId = pickup ? "" : Settings.deliveryAddressIdFlag,
                storeId = pickup ? Settings.outletIdFlag : "",
                orderTypeId = pickup ? "Pickup" : "Delivery",
                paymentMethodId = paymentMethodId,
                orderDate = amounts.SelectDate,
                timeSlot = amounts.TimeSlot,
                refundOption = amounts.RefundType,
                notes = amounts.Note,
                recipientName = amounts.RecipientName,
                recipientMobileNo = amounts.RecipientMobileNo,
                options = amounts.Options,
                additionalItem = amounts.PremiumAdditionalItems,
                premiumCustomerOption = amounts.PremiumCustomerOption,
                CurrencyCode = Settings.DefaultCurrency,
                CurrencyRate = 1,
                clientId = Constants.CLIENT_ID,
                deviceId = Constants.DEVICE_ID,
                deviceType = Constants.DEVICE_TYPE
            };
        }
    }
}
