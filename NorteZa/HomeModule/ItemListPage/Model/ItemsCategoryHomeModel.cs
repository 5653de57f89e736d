using System.Collections.Generic;

namespace NorteZa.HomeModule.ItemListPage.Model
{
    /// <summary>
    /// A product as listed by the item list, brand, search and cart pages, and the navigation data
    /// of the item detail page. It is filled from a search or custom page result; prices are kept
    /// as display text with the currency (e.g. "Rs. 1,250.00"), so the cart parses the number
    /// back out. ItemQty is the number of taps on the add button, not the quantity bought: the
    /// quantity is worked out from it with ItemMinPerOrder and ItemSlab.
    /// </summary>
    public class ItemsCategoryHomeModel : ObservableObject
    {
        #region Declarations

        double itemQty;
        string displayAddQty;
        bool isItemInMyCart;
        bool isWeightDisplay;
        bool isItemAvailable;
        bool showPromotionBanner;

        #endregion

        public ItemsCategoryHomeModel() : base(false)
        {
        }

        #region Item

        public string ItemId { get; set; }

        public string ItemName { get; set; }

        public string ItemDescription { get; set; }

        /// <summary>
        /// The thumbnail shown in lists.
        /// </summary>
        public string ItemImage { get; set; }

        /// <summary>
        /// The images of the detail page's gallery.
        /// </summary>
        public List<string> ItemImages { get; set; }

        /// <summary>
        /// Display price with currency, e.g. "Rs. 250.00".
        /// </summary>
        public string ItemPrice { get; set; }

        /// <summary>
        /// Display price after discount; empty when there is none.
        /// </summary>
        public string ItemDiscountedPrice { get; set; }

        /// <summary>
        /// Pack size label, e.g. "500g", or the base quantity text for items sold by count.
        /// </summary>
        public string ItemWeight { get; set; }

        public string ItemDiscountLbl { get; set; }

        /// <summary>
        /// Unit of measure; "NO" marks items sold by count.
        /// </summary>
        public string ItemUnitMesure { get; set; }

        /// <summary>
        /// The most that may be bought in one order.
        /// </summary>
        public double ItemUnitValidation { get; set; }

        public double ItemMinPerOrder { get; set; }

        /// <summary>
        /// The step by which the quantity grows per tap.
        /// </summary>
        public double ItemSlab { get; set; }

        public double BaseQty { get; set; }

        public string BaseQtyForDisplay { get; set; }

        public double AvailableStock { get; set; }

        /// <summary>
        /// The number of results of the search or page the item came with.
        /// </summary>
        public int totalItemCount { get; set; }

        public string departmentId { get; set; }

        public string subDepartmentId { get; set; }

        public bool IsLiquorAvailable { get; set; }

        /// <summary>
        /// "Soft" or "Hard"; each kind has its own limit per order.
        /// </summary>
        public string LiquorType { get; set; }

        /// <summary>
        /// The item's size in liquor units, counted against the liquor limits.
        /// </summary>
        public double itmUnit { get; set; }

        #endregion

        #region Promotion

        public string PromotionId { get; set; }

        public string PromotionCode { get; set; }

        /// <summary>
        /// e.g. "Nexus Deals" or "Rentenor Deals".
        /// </summary>
        public string PromotionName { get; set; }

        public string PromotionLable { get; set; }

        public string PromotionMessage { get; set; }

        /// <summary>
        /// "%" for a percentage discount; any other type saves an amount.
        /// </summary>
        public string DiscountType { get; set; }

        /// <summary>
        /// Display price during the promotion, with currency; empty when there is none.
        /// </summary>
        public string PromotionPrice { get; set; }

        /// <summary>
        /// The amount saved per unit, as text.
        /// </summary>
        public string SavePrice { get; set; }

        /// <summary>
        /// Whole percentage as text, e.g. "12".
        /// </summary>
        public string PromotionPercentage { get; set; }

        public string Currency { get; set; }

        public bool IsPromotionApplicable { get; set; }

        public double MaxPromoQnty { get; set; }

        public double MinPromoQnty { get; set; }

        #endregion

        #region State shown in the lists

        /// <summary>
        /// Taps on the add button so far (0 when the item is not in the cart).
        /// </summary>
        public double ItemQty
        {
            get { return itemQty; }
            set
            {
                itemQty = value;
                NotifyPropertyChanged(nameof(ItemQty));
            }
        }

        /// <summary>
        /// The quantity label on the add button, e.g. "2" or "500g".
        /// </summary>
        public string DisplayAddQty
        {
            get { return displayAddQty; }
            set
            {
                displayAddQty = value;
                NotifyPropertyChanged(nameof(DisplayAddQty));
            }
        }

        public bool IsItemInMyCart
        {
            get { return isItemInMyCart; }
            set
            {
                isItemInMyCart = value;
                NotifyPropertyChanged(nameof(IsItemInMyCart));
            }
        }

        /// <summary>
        /// True while the quantity stepper is shown instead of the add button.
        /// </summary>
        public bool IsWeightDisplay
        {
            get { return isWeightDisplay; }
            set
            {
                isWeightDisplay = value;
                NotifyPropertyChanged(nameof(IsWeightDisplay));
            }
        }

        /// <summary>
        /// False when the item is out of stock.
        /// </summary>
        public bool IsItemAvailable
        {
            get { return isItemAvailable; }
            set
            {
                isItemAvailable = value;
                NotifyPropertyChanged(nameof(IsItemAvailable));
            }
        }

        public bool ShowPromotionBanner
        {
            get { return showPromotionBanner; }
            set
            {
                showPromotionBanner = value;
                NotifyPropertyChanged(nameof(ShowPromotionBanner));
            }
        }

        #endregion
    }
}
