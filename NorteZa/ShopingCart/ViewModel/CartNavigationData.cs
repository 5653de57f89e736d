/*
 * Pairs a cart amount summary with an async callback so both travel together as one object; the
 * constructor stores both arguments as given, with no null checks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorteZa.ShopingCart.ViewModel
{
    public class CartNavigationData
    {

        public NorteZa.CartModule.CheckOutPage.Model.CartAmountSummaryModel CartAmount;
        /// <summary>
        /// Async callback taking error items, promotions and a flag; it is only stored here, never
        /// invoked.
        /// </summary>
        public Func<List<NorteZa.CartModule.CheckOutPage.Model.ErrorItems>, List<NorteZa.ShopingCart.Model.PromotionModel>, bool, Task> Callback;

        /// <summary>
        /// Constructor 
        /// </summary>
        public CartNavigationData(NorteZa.CartModule.CheckOutPage.Model.CartAmountSummaryModel cartTotals, Func<List<NorteZa.CartModule.CheckOutPage.Model.ErrorItems>, List<NorteZa.ShopingCart.Model.PromotionModel>, bool, Task> callback)
        {
            CartAmount = cartTotals;
            Callback = callback;
        }

    }
}
