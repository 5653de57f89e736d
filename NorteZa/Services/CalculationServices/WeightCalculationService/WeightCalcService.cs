using System;

namespace NorteZa.Services.CalculationServices.WeightCalculationService
{
    /// <summary>
    /// Turns taps on an item's add button into the quantity bought and back. The first tap buys
    /// the minimum quantity and each further tap adds one slab: with minimum 500 and slab 250,
    /// three taps buy 1000.
    /// </summary>
    public class WeightCalcService : IWeightCalcService
    {
        /// <summary>
        /// 0 for no taps (or fewer); otherwise minimumQty + (clickCount - 1) * slabValue.
        /// </summary>
        public double WeightCalculation(double minimumQty, double slabValue, double clickCount)
        {
            if (clickCount <= 0)
            {
                return 0;
            }
            return minimumQty + (clickCount - 1) * slabValue;
        }

        /// <summary>
        /// The taps needed to buy at least purchaseQty: 0 for nothing bought, 1 up to the minimum,
        /// then one more per started slab (1000 with minimum 500 and slab 250 gives 3, 900 gives
        /// 3 as well). With no slab every quantity is one tap.
        /// </summary>
        public double ItemClickCount(double purchaseQty, double minimumQty, double slabValue)
        {
            if (purchaseQty <= 0)
            {
                return 0;
            }
            if (purchaseQty <= minimumQty || slabValue <= 0)
            {
                return 1;
            }
            // The small tolerance keeps a quantity that is a whole number of slabs, read back from
            // a double, from counting one slab too many.
            return 1 + Math.Ceiling((purchaseQty - minimumQty) / slabValue - 1e-9);
        }

        /// <summary>
        /// Liquor units of a cart line: the item's size in liquor units times the taps.
        /// </summary>
        public double LiquorCalculation(double liquorSize, double clickCount)
        {
            return clickCount <= 0 ? 0 : liquorSize * clickCount;
        }
    }
}
