/*
 * Carries the cart totals and the delivery choices gathered at checkout. It also holds two async
 * callbacks: one takes item errors, promotions and a flag, and the other takes a delivery-time
 * flag. CartAmountsAndCardPaymentMethodSummeryModel extends it with the chosen card type. TimeSlot
 * and Note start empty and SelectDate starts at the current local time, so an unset instance still
 * holds usable values.
 */
using NorteZa.CartModule.ContactlessDelivery.Model;
using NorteZa.Helpers;
using NorteZa.ShopingCart.Model;
using NorteZa.UtilityModule.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class CartAmountSummaryModel
    {
        public double Total { get; set; }
        public double SubTotal { get; set; }
        public double DeliveryCharge { get; set; }
        public double TotalDiscount { get; set; }
        public string RefundType { get; set; }
        public string TimeSlot { get; set; } = "";
        /// <summary>
        /// DateTime.Now is read as each instance is created, not once for the class.
        /// </summary>
        public DateTime SelectDate { get; set; } = DateTime.Now;
        public string Note { get; set; } = "";
        public string RecipientName { get; set; }
        public string RecipientMobileNo { get; set; }
        public List<OptionModel> Options { get; set; }
        public bool IssetDefaultRefund { get; set; }
        public bool IsNexus { get; set; }
        public string PremiumAdditionalItems { get; set; }
        public string PremiumCustomerOption { get; set; }

        /// <summary>
        /// This stays null unless a caller assigns it, so invoke it with a null check.
        /// </summary>
        public Func<List<ErrorItems>, List<PromotionModel>, bool, Task> CartValidationCallback { get; set; }

        public Func<bool, Task> DeliveryTimeErrorCallback { get; set; }

        public CartAmountSummaryModel()
        {
            this.TotalDiscount = 0;
        }

    }
    public class CartAmountsAndCardPaymentMethodSummeryModel : CartAmountSummaryModel
    {
        public PublicEnums.CreditCardType CardType { get; set; }
    }
}
