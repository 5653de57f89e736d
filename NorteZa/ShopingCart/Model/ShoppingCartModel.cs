/*
 * View-model item for one cart line that raises property-change notifications so bound UI controls
 * refresh. Quantity, price and stock flags feed two derived values. ItemTotal is computed on each
 * read through calculation services resolved from the Locator, and IsPlusMinusVisible hides the
 * quantity controls for unavailable stock. The promotion, age, liquor-time, holiday and
 * max-quantity members hold state set from outside and raise a change when set. Plain
 * auto-properties such as ItemPrice raise no notification, so bindings see their changes only when
 * a notifying property is raised afterwards.
 */
namespace NorteZa.ShopingCart.Model
{
    public class ShoppingCartModel : ObservableObject
    {
        #region Declarations

        /// <summary>
        /// Backing fields for the notifying properties below. GetItemPrice also reads itemQty
        /// directly.
        /// </summary>
        bool isNexusRegistrationProduct;
        double itemQty;
        double itemDisplayQty;

        bool _isPriceChanged;
        bool _isOutOfStock;
        bool _isItemNotAvailable;
        string promotionLable;
        string discountType;
        string promotionPrice;
        string currency;
        string savePrice;
        string promotionPercentage;
        bool isPromotionApplicable;
        string promotionId;
        string promotionCode;
        string promotionName;
        string promotionMessage;
        string displayPercentage;
        double maxPromoQnty;
        double minPromoQnty;
        double itemTotal;
        bool isNotValidateAge;
        bool isNotAgeNotMatch;
        bool isNotValidateTimePeriodForLiquorItems;
        bool isHoliday;
        bool isExceedMaxQty;
        string exceedMaxQtyExceptionMsg;

        #endregion

        public ShoppingCartModel() : base(false)
        {
        }

        #region Public Properties
        /// <summary>
        /// Defaults to 1 and is passed to the weight calculation along with ItemMinPerOrder and the
        /// quantity.
        /// </summary>
        public double ItemSlabQty { get; set; } = 1;

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        /// <summary>
        /// Setting the quantity also raises ItemTotal, because the total is derived from it. This
        /// is the only setter that raises ItemTotal.
        /// </summary>
        public double ItemQty
        {
            get { return itemQty; }
            set
            {
                itemQty = value;
                NotifyPropertyChanged(nameof(ItemQty));
                NotifyPropertyChanged(nameof(ItemTotal));
            }
        }

        /// <summary>
        /// Display quantity is separate from ItemQty and plays no part in ItemTotal, so changing it
        /// does not refresh the total.
        /// </summary>
        public double ItemDisplayQty
        {
            get { return itemDisplayQty; }
            set
            {
                itemDisplayQty = value;
                NotifyPropertyChanged(nameof(ItemDisplayQty));
            }
        }

        /// <summary>
        /// ItemPrice, ItemDiscountedPrice, BaseQty, ItemMinPerOrder and ItemSlabQty all feed
        /// ItemTotal but raise nothing. Set them before ItemQty if the total on screen should
        /// reflect them.
        /// </summary>
        public double ItemPrice { get; set; }

        public double ItemDiscountedPrice { get; set; }

        public double ItemUnitValidation { get; set; }

        public string ItemWeight { get; set; }

        public string ItemDiscountLbl { get; set; }

        public string ItemDisplayQtyMetrix { get; set; }

        public double ItemAvailableStock { get; set; }

        public double ItemMinPerOrder { get; set; }

        public double BaseQty { get; set; }

        public bool IsLiquorAvailable { get; set; }
        public string LiquorType { get; set; }
        public double ItmUnit { get; set; }

        /// <summary>
        /// Has no backing store; each read recomputes the value and resolves both calculation
        /// services again.
        /// </summary>
        public double ItemTotal
        {
            get
            {
                return GetItemPrice();
            }
        }
        private double GetItemPrice()
        {
            // A discounted price of exactly 0 means no discount. ItemPrice 5 with
            // ItemDiscountedPrice 0 uses 5, while ItemDiscountedPrice 4 uses 4.
            var price = ItemDiscountedPrice == 0 ? ItemPrice : ItemDiscountedPrice;
            // The weight service first turns min-per-order, slab and quantity into one figure. The
            // cart service then combines that figure with BaseQty and the chosen price. Both
            // services must be registered with the Locator before ItemTotal is first read.
            var _itemTotal = NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.CalculationServices.CartCalculationService.ICartCalcService>().ItemTotal(NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.CalculationServices.WeightCalculationService.IWeightCalcService>().WeightCalculation(ItemMinPerOrder, ItemSlabQty, itemQty), BaseQty, price);
            return _itemTotal;
        }

        public bool IsPriceChanged
        {
            get { return _isPriceChanged; }
            set
            {
                _isPriceChanged = value;
                NotifyPropertyChanged(nameof(IsPriceChanged));
                // Also raised for IsPlusMinusVisible, so bindings re-read it whenever one of the
                // three status flags changes.
                NotifyPropertyChanged(nameof(IsPlusMinusVisible));
            }
        }

        public bool IsOutOfStock
        {
            get { return _isOutOfStock; }
            set
            {
                _isOutOfStock = value;
                NotifyPropertyChanged(nameof(IsOutOfStock));
                NotifyPropertyChanged(nameof(IsPlusMinusVisible));
            }
        }

        public bool IsItemNotAvailable
        {
            get { return _isItemNotAvailable; }
            set
            {
                _isItemNotAvailable = value;
                NotifyPropertyChanged(nameof(IsItemNotAvailable));
                NotifyPropertyChanged(nameof(IsPlusMinusVisible));
            }
        }

        public bool IsPlusMinusVisible
        {
            get
            {
                // Example: out of stock with the item available gives false, and both flags false
                // gives true. IsPriceChanged does not enter this test.
                if (IsOutOfStock) return false;
                if (IsItemNotAvailable) return false;
                return true;
            }
        }

        public bool IsNexusRegistrationProduct
        {
            get { return isNexusRegistrationProduct; }
            set
            {
                isNexusRegistrationProduct = value;
                NotifyPropertyChanged(nameof(IsNexusRegistrationProduct));
            }
        }

        /// <summary>
        /// Each promotion member from here to MinPromoQnty stores its value and raises a change
        /// through the parameterless NotifyPropertyChanged. None of them affects ItemTotal.
        /// </summary>
        public string PromotionLable
        {
            get { return promotionLable; }
            set
            {
                promotionLable = value;
                NotifyPropertyChanged();
            }
        }

        public string DiscountType
        {
            get { return discountType; }
            set
            {
                discountType = value;
                NotifyPropertyChanged();
            }
        }
        public string Currency
        {
            get { return currency; }
            set
            {
                currency = value;
                NotifyPropertyChanged();
            }
        }
        public string PromotionPrice
        {
            get { return promotionPrice; }
            set
            {
                promotionPrice = value;

                NotifyPropertyChanged();
            }
        }
        public string SavePrice
        {
            get { return savePrice; }
            set
            {
                savePrice = value;
                NotifyPropertyChanged();
            }
        }
        public string PromotionPercentage
        {
            get { return promotionPercentage; }
            set
            {
                promotionPercentage = value;
                NotifyPropertyChanged();
            }
        }
        public bool IsPromotionApplicable
        {
            get { return isPromotionApplicable; }
            set
            {
                isPromotionApplicable = value;
                NotifyPropertyChanged();

            }
        }

        public string PromotionId
        {
            get { return promotionId; }
            set
            {
                promotionId = value;
                NotifyPropertyChanged();
            }
        }

        public string PromotionCode
        {
            get { return promotionCode; }
            set
            {
                promotionCode = value;
                NotifyPropertyChanged();
            }
        }

        public string PromotionName
        {
            get { return promotionName; }
            set
            {
                promotionName = value;
                NotifyPropertyChanged();
            }
        }

        public string PromotionMessage
        {
            get { return promotionMessage; }
            set
            {
                promotionMessage = value;
                NotifyPropertyChanged();
            }
        }

        public string DisplayPercentage
        {
            get { return displayPercentage; }
            set
            {
                displayPercentage = value;
                NotifyPropertyChanged();
            }
        }

        public double MaxPromoQnty
        {
            get { return maxPromoQnty; }
            set
            {
                maxPromoQnty = value;
                NotifyPropertyChanged();
            }
        }

        public double MinPromoQnty
        {
            get { return minPromoQnty; }
            set
            {
                minPromoQnty = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The flags from here to ExceedMaxQtyExceptionMsg only store state and raise a change; no
        /// member of this class reads them.
        /// </summary>
        public bool IsNotValidateAge
        {
            get { return isNotValidateAge; }
            set
            {
                isNotValidateAge = value;
                NotifyPropertyChanged();

            }
        }

        public bool IsNotValidateTimePeriodForLiquorItems
        {
            get { return isNotValidateTimePeriodForLiquorItems; }
            set
            {
                isNotValidateTimePeriodForLiquorItems = value;
                NotifyPropertyChanged();

            }
        }

        public bool IsNotAgeNotMatch
        {
            get { return isNotAgeNotMatch; }
            set
            {
                isNotAgeNotMatch = value;
                NotifyPropertyChanged();

            }
        }
        public bool IsHoliday
        {
            get { return isHoliday; }
            set
            {
                isHoliday = value;
                NotifyPropertyChanged();

            }
        }

        public bool IsExceedMaxQty
        {
            get { return isExceedMaxQty; }
            set 
            { 
                isExceedMaxQty = value;
                NotifyPropertyChanged();

            }
        }

        /// <summary>
        /// Holds the message that goes with IsExceedMaxQty. Setting one of the two does not set the
        /// other.
        /// </summary>
        public string ExceedMaxQtyExceptionMsg
        {
            get { return exceedMaxQtyExceptionMsg; }
            set 
            {
                exceedMaxQtyExceptionMsg = value;
                NotifyPropertyChanged();

            }
        }

        #endregion
    }
}
