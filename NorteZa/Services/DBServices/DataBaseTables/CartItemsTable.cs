using System;
using SQLite;

namespace NorteZa.Services.DBServices.DataBaseTables
{
    /// <summary>
    /// A line of the shopping cart kept on the device, one row per item. Prices are numbers here
    /// (the lists show them as text with the currency); the promotion columns copy the item's
    /// first promotion. CART_ITEM_QTY is the number of taps on the add button: the quantity bought
    /// is worked out from it with ITEM_MIN_PER_ORDER and CART_ITEM_SLAB_QTY.
    /// </summary>
    public class CartItemsTable
    {
        /// <summary>
        /// The item's id. The cart's upsert finds rows by it and updates them through it.
        /// </summary>
        [PrimaryKey]
        public string ITEM_ID { get; set; }

        public string ITEM_NAME { get; set; }

        public double CART_ITEM_QTY { get; set; }

        public DateTime CART_ADDEDTIME { get; set; }

        public double CART_ITEM_PRICE { get; set; }

        public double CART_ITEM_DISCOUNTED_PRICE { get; set; }

        public string CART_ITEM_WEIGHT { get; set; }

        public string CART_ITEM_DISCOUNTLBL { get; set; }

        /// <summary>
        /// The most that may be bought in one order.
        /// </summary>
        public double CART_ITEM_UNIT_VALIDATION { get; set; }

        public double CART_ITEM_SLAB_QTY { get; set; }

        /// <summary>
        /// Unit of measure; "NO" marks items sold by count.
        /// </summary>
        public string CART_ITEM_QTY_METRIX { get; set; }

        public double CART_ITEM_AVAILABLE_STOCK { get; set; }

        public double ITEM_MIN_PER_ORDER { get; set; }

        public double ITEM_BASE_QTY { get; set; }

        public bool ISLIQUOR_AVAILABLE { get; set; }

        /// <summary>
        /// "Soft" or "Hard".
        /// </summary>
        public string LIQUOR_TYPE { get; set; }

        /// <summary>
        /// Size in liquor units.
        /// </summary>
        public double ITEM_SIZE { get; set; }

        /// <summary>
        /// The order the line was last sent with; cleared (null) whenever the cart changes.
        /// </summary>
        public string CART_ITEM_ODER_NO { get; set; }

        public string CART_ITEM_PROMO_ID { get; set; }

        public string CART_ITEM_PROMO_CODE { get; set; }

        /// <summary>
        /// e.g. "Nexus Deals" or "Rentenor Deals"; the cart totals of each kind are summed by it.
        /// </summary>
        public string CART_ITEM_PROMO_NAME { get; set; }

        public string CART_ITEM_PROMO_LABEL { get; set; }

        public string CART_ITEM_PROMO_MESSAGE { get; set; }

        public string CART_ITEM_PROMO_DISCOUNT_TYPE { get; set; }

        /// <summary>
        /// Promotion price as display text.
        /// </summary>
        public string CART_ITEM_PROMO_PRICE { get; set; }

        /// <summary>
        /// The amount saved per unit, as text.
        /// </summary>
        public string CART_ITEM_PROMO_SAVE_PRICE { get; set; }

        public string CART_ITEM_PROMO_PERCENTAGE { get; set; }

        public string CART_ITEM_PROMO_CURRENCY { get; set; }

        public bool CART_ITEM_PROMO_ISPROMO_APPLICABLE { get; set; }

        public double CART_ITEM_PROMO_MIN_QNTY { get; set; }

        public double CART_ITEM_PROMO_MAX_QNTY { get; set; }
    }
}
