/*
 * Drives an item detail screen: it takes the item passed in navigation, merges in the quantity
 * already stored in the local cart, and copies the result onto a bindable detail model on the UI
 * thread, deriving the promotion badge, discount label and add-button colour. The add and remove
 * commands change that model's count after stock, maximum-unit and, for liquor, cart-wide volume
 * checks, then rewrite the cart store through Additemtocart. ItemData, the navigation model, and
 * ItemDetailModel, the bound copy, are both read when a cart row is built, so the commands rely on
 * Initialize having run first. Most failures go to TrackError instead of reaching the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.HomeModule.ItemDetailPage.Model;
using static NorteZa.HomeModule.ItemDetailPage.View.DealsView;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationNotificationPopup;
using NorteZa.Services.Common;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.ShopingCart.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.HomeModule.ItemDetailPage.ViewModel
{
    public partial class ItemsDetailViewModel : BaseViewModel
    {
        #region Private member variables
        private string _dealsDiscountImage;
        private bool _isVisibleDealsDiscount;

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly ICommonMethodsService CommonMethodsService;
        private ItemsDetailModel itemDetailModel;
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        /// <summary>
        /// The navigation item. After Initialize it is the same instance that
        /// UpdateItemListWithAlradyAddedQty filled with the cart quantity, and Additemtocart reads
        /// its unit, slab, stock, base quantity, liquor and size values when building a cart row.
        /// </summary>
        private ItemsCategoryHomeModel ItemData;
        private DealsType _dealType;
        /// <summary>
        /// Whole-number promotion percentage parsed in Initialize; it keeps its previous value when
        /// the percentage is null.
        /// </summary>
        private int _dealAmount;
        private bool _isPromotion;
        private string loadingImage;
        private Color _addToCardButtonColor;
        #endregion

        #region Public properties

        /// <summary>
        /// Set once in the constructor and raises no change notification, so later writes do not
        /// reach bindings.
        /// </summary>
        public double ParallaxableImageHeight { get; set; }
        public string NotificationPopupMessage { get; set; }

        public ItemsDetailModel ItemDetailModel
        {
            get => itemDetailModel;
            set
            {
                itemDetailModel = value;
                OnPropertyChanged(nameof(ItemDetailModel));
            }
        }

        /// <summary>
        /// Public auto-property backing AddToCartBtn; writing it directly skips OnPropertyChanged.
        /// </summary>
        public string addToCartBtn { get; set; } = "ADD TO CART";

        public string AddToCartBtn
        {
            get => addToCartBtn;
            set
            {
                addToCartBtn = value;
                OnPropertyChanged(nameof(AddToCartBtn));
            }
        }

        public Color AddToCardButtonColor
        {
            get => _addToCardButtonColor;
            set
            {
                _addToCardButtonColor = value;
                OnPropertyChanged(nameof(AddToCardButtonColor));
            }
        }

        public bool IsVisibleDealsDiscount
        {
            get => _isVisibleDealsDiscount;

            set
            {
                _isVisibleDealsDiscount = value;
                OnPropertyChanged(nameof(IsVisibleDealsDiscount));
            }
        }

        public DealsType DealType
        {
            get => _dealType;

            set
            {
                _dealType = value;
                OnPropertyChanged(nameof(DealType));
            }
        }

        public int DealAmount
        {
            get => _dealAmount;

            set
            {
                _dealAmount = value;
                OnPropertyChanged(nameof(DealAmount));
            }
        }

        public bool IsPromotion
        {
            get => _isPromotion;
            set
            {
                _isPromotion = value;
                OnPropertyChanged(nameof(IsPromotion));
            }
        }

        public string LoadingImage
        {
            get => loadingImage;
            set
            {
                loadingImage = value;
                OnPropertyChanged(nameof(LoadingImage));
            }
        }

        public ICommand AddItemCommand { get; set; }
        public ICommand RemoveItemCommand { get; set; }
        #endregion

        #region ctor

        public ItemsDetailViewModel(IApiResponseDeserializer _apiResponseDeserializer,
                                   IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository,
                                   ICommonMethodsService commonMethodsService)
        {
            try
            {
                // 40% of the device height, e.g. 800 gives 320.
                ParallaxableImageHeight = App.DeviceHeight * 0.4;

                ApiResponseDeserializer = _apiResponseDeserializer;
                CommonMethodsService = commonMethodsService;
                AddItemCommand = new Command(IncrementItems);
                RemoveItemCommand = new Command(DecrementItems);
                // Gives bindings a non-null model before Initialize runs; Initialize then fills
                // this same instance instead of replacing it.
                ItemDetailModel = new ItemsDetailModel() { IsItemAvailable = true };
                CartItemsRepository = _CartItemsRepository;
                // Placeholder until Initialize swaps in the navigation model.
                ItemData = new ItemsCategoryHomeModel();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // When the default item image setting is non-empty, the placeholder becomes the
                // default thumbnail setting; otherwise LoadingImage stays null.
                if (!string.IsNullOrEmpty(Settings.defaultItemImage))
                {
                    LoadingImage = Settings.defaultItemThumbnail;
                }

                // "as" yields null for any other navigation type; with a non-empty cart the lookup
                // below then throws on model.ItemId and the error lands in this method's catch.
                ItemData = navigationData as ItemsCategoryHomeModel;
                var  data = await UpdateItemListWithAlradyAddedQty(ItemData);
                // The copies are queued to the UI thread and this method returns before they run,
                // so anything thrown inside the lambda is outside the surrounding try.
                Device.BeginInvokeOnMainThread(() =>
                {
                    {
                        // Cart-derived quantity; 0 when data is null.
                        ItemDetailModel.ItemCount = data?.ItemQty ?? 0;
                        ItemDetailModel.ItemImage = data?.ItemImage;
                        ItemDetailModel.ItemImages = data?.ItemImages;
                        ItemDetailModel.ItemName = data?.ItemName;
                        ItemDetailModel.ItemPrice = data?.ItemPrice;
                        ItemDetailModel.ItemWeight = data?.ItemWeight;
                        ItemDetailModel.ItemWeightDisply = Constants.DEFAULT_WEIGHT_LABEL + data?.ItemWeight;
                        // Always cleared here, so Additemtocart derives CART_ITEM_DISCOUNTED_PRICE
                        // from an empty string.
                        ItemDetailModel.ItemDiscountedPrice = "";
                        ItemDetailModel.ItemDescription = data?.ItemDescription;
                        ItemDetailModel.ItemId = data?.ItemId;
                        ItemDetailModel.ItemUnitValidation = data.ItemUnitValidation;
                        ItemDetailModel.ItemUnitMeasure = data.ItemUnitMesure;
                        ItemDetailModel.ItemSlab = data.ItemSlab;
                        ItemDetailModel.AvailableStock = data.AvailableStock;
                        ItemDetailModel.ItemMinPerOrder = data.ItemMinPerOrder;
                        ItemDetailModel.BaseQtyForDisplay = data.BaseQtyForDisplay;
                        // Recomputed from data, so the display text is set even when the cart was
                        // empty and the lookup skipped it.
                        ItemDetailModel.DisplayAddQty = GetDisplayAddQty(data);
                        ItemDetailModel.IsItemAvailable = data.IsItemAvailable;
                        ItemDetailModel.PromotionLable = data?.PromotionLable;
                        ItemDetailModel.DiscountType = data?.DiscountType;
                        ItemDetailModel.PromotionPrice = data?.PromotionPrice;
                        ItemDetailModel.SavePrice = data?.SavePrice;
                        ItemDetailModel.PromotionPercentage = data?.PromotionPercentage;
                        ItemDetailModel.IsPromotionApplicable = data.IsPromotionApplicable;
                        ItemDetailModel.PromotionId = data?.PromotionId;
                        ItemDetailModel.PromotionCode = data?.PromotionCode;
                        ItemDetailModel.PromotionName = data?.PromotionName;
                        ItemDetailModel.PromotionMessage = data?.PromotionMessage;
                        // Replaces the value set above: an empty promotion price falls back to the
                        // regular price, e.g. "" with ItemPrice "12.00" gives "12.00", and that
                        // filled value is what the cart row stores.
                        ItemDetailModel.PromotionPrice = string.IsNullOrEmpty(data?.PromotionPrice) ? data?.ItemPrice : data?.PromotionPrice;
                        itemDetailModel.MaxPromoQnty = data.MaxPromoQnty;
                        itemDetailModel.MinPromoQnty = data.MinPromoQnty;
                        itemDetailModel.IsLiquorAvailable = data.IsLiquorAvailable;
                        itemDetailModel.LiquorType = data.LiquorType;
                        itemDetailModel.ItmUnit = data.itmUnit;
                        // The first gallery image is preferred; the single ItemImage is used only
                        // when the list is null or empty.
                        if (data?.ItemImages?.Count > 0)
                        {
                            itemDetailModel.DisplayImage = data?.ItemImages[0];
                        }
                        else
                        {
                            itemDetailModel.DisplayImage = data?.ItemImage;


                        }

                        // Follows the raw data.PromotionPrice, not the fallback above, so a
                        // filled-in regular price never marks the item as promoted.
                        if (!string.IsNullOrEmpty(data?.PromotionPrice))
                        {
                            IsPromotion = true;
                            
                        }
                        else
                        {
                            IsPromotion = false;
                        }

                        // Badge and label depend on PromotionId alone; a promotion price without
                        // an ID sets IsPromotion but hides the badge.
                        if (!string.IsNullOrWhiteSpace(ItemDetailModel.PromotionId))
                        {
                            ItemDetailModel.PromotionPercentage = data?.PromotionPercentage;
                            if (ItemDetailModel.PromotionPercentage != null)
                            {
                                // Needs whole-number text: "15" gives 15, while "15.5" or ""
                                // throws FormatException.
                                DealAmount = int.Parse(ItemDetailModel.PromotionPercentage);
                            }
                            // With DealAmount 15 the label reads "15% discount"; a negative amount
                            // leaves the label unset.
                            if (ItemDetailModel.DiscountType == "%")
                            {
                                if (DealAmount >= 0)
                                {
                                    ItemDetailModel.ItemDiscountLbl = DealAmount.ToString() + "% discount";
                                }
                            }
                            else if (ItemDetailModel.DiscountType == "Value")
                            {
                                // Value discounts need SavePrice; with currency "USD" and
                                // SavePrice "2.50" the label is "Save USD 2.50".
                                if (!string.IsNullOrEmpty(ItemDetailModel.SavePrice))
                                {
                                    ItemDetailModel.ItemDiscountLbl = "Save " + Settings.DefaultCurrency + " " + ItemDetailModel.SavePrice;
                                }
                            }

                            // Any promotion whose name contains "Nexus Deals" is shown as a Nexus
                            // deal, every other promotion as Rentenor; both show the deal badge. A
                            // null PromotionName is shown as Rentenor.
                            if (ItemDetailModel.PromotionName?.Contains("Nexus Deals") == true)
                            {
                                DealType = DealsType.Nexus;
                                IsVisibleDealsDiscount = true;
                            }
                            else
                            {
                                DealType = DealsType.Rentenor;
                                IsVisibleDealsDiscount = true;
                            }

                        }
                        else
                        {
                            // No PromotionId hides the badge and leaves DealType unchanged.
                            IsVisibleDealsDiscount = false;
                        }

                        // Unavailable items get a fixed grey; available items use the app resource
                        // "EldarenGreen", which must exist in Application resources or the
                        // indexer throws.
                        AddToCardButtonColor = ItemDetailModel.IsItemAvailable
                    ? (Color)Application.Current.Resources["EldarenGreen"] : Color.FromHex("#ababab");
                    }
                });
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async void DecrementItems()
        {
            try
            {
                // Quantity for the current count; when it is 0 the count is not lowered.
                var qty = WeightCalService.WeightCalculation(ItemDetailModel.ItemMinPerOrder, ItemDetailModel.ItemSlab, ItemDetailModel.ItemCount);

                if (qty != 0)
                {
                    ItemDetailModel.ItemCount--;

                    // Reaching zero deletes the cart row by code and name, and Additemtocart
                    // writes nothing new for a zero count, so the row stays gone.
                    if (ItemDetailModel.ItemCount == 0)
                    {
                        await CartItemsRepository.RemoveRecord(new ShoppingCartModel()
                        {
                            ItemCode = ItemDetailModel.ItemId,
                            ItemName = ItemDetailModel.ItemName
                        });
                        await PopupNavigation.Instance.PushAsync(new NotificationPopup (200) { Message = "Item removed from cart"});
                    }
                }
                
                // The display refresh and cart rewrite run even when nothing was decremented.
                ItemDetailModel.DisplayAddQty = DisplayQty(ItemDetailModel);
                // Additemtocart is async void and starts without being awaited; its failures are
                // tracked inside it, not here.
                Additemtocart();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async void IncrementItems()
        {
            try
            {
                // Guests see the guest popup and the count is left unchanged.
                if (AuthService.IsGuest())
                {
                    await GuestUserPopupService.GuestuserPopup();
                    return;
                }
                

                // "NO" marks counted items and any other measure is weight-based; a null measure
                // throws here and is tracked by the catch.
                if (ItemDetailModel.ItemUnitMeasure.Equals("NO"))
                {
                    // Number
                    var conditionQty = ItemDetailModel.ItemCount + 1;

                    if (PromotionService.CheckAvailableStock(ItemDetailModel.ItemMinPerOrder, conditionQty,
                    ItemDetailModel.ItemSlab, ItemDetailModel.AvailableStock))
                    {
                        // IsMaximum returns true when the next count is still within the unit
                        // limit.
                        if (IsMaximum(ItemDetailModel))
                        {
                            if (itemDetailModel.IsLiquorAvailable)
                            {
                            // Liquor items also need the cart-wide volume check before the
                            // increment.
                            if (await CheckLiquorTotal(itemDetailModel))
                                {
                                    // count checked
                                    ItemDetailModel.ItemCount++;
                                    ItemDetailModel.DisplayAddQty = DisplayQty(ItemDetailModel);
                                    Additemtocart();
                                }
                                else
                                {
                                await DialogService.ShowAlertAsync(Constants.DEFAULT_LIQUOR_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                                }
                            }
                            else
                            {
                                ItemDetailModel.ItemCount++;
                                ItemDetailModel.DisplayAddQty = DisplayQty(ItemDetailModel);
                                Additemtocart();
                            }
                            
                        }
                        else
                        {
                            // The limit is followed by " Items.", e.g. a limit of 5 ends the
                            // message "5 Items."
                            await DialogService.ShowAlertAsync(Constants.DEFAULT_UNIT_VALIDATION_MESSAGE + ItemDetailModel.ItemUnitValidation.ToString() + " Items.",
                            Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(Constants.AVAILABLE_STOCK_MSG,
                        Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                    
                }
                else
                {
                    // Same stock and limit checks as the counted branch, but the liquor check is
                    // skipped.
                    double conditionQty = ItemDetailModel.ItemCount + 1;
                    if (PromotionService.CheckAvailableStock(ItemDetailModel.ItemMinPerOrder, conditionQty,
                        ItemDetailModel.ItemSlab, ItemDetailModel.AvailableStock))
                    {
                        if (IsMaximum(ItemDetailModel))
                        {
                            ItemDetailModel.ItemCount++;
                            ItemDetailModel.DisplayAddQty = DisplayQty(ItemDetailModel);
                            Additemtocart();
                        }
                        else
                        {
                            // The measure is appended straight after the limit, e.g. 2 and "kg"
                            // give "2kg".
                            await DialogService.ShowAlertAsync(Constants.DEFAULT_UNIT_VALIDATION_MESSAGE + ItemDetailModel.ItemUnitValidation.ToString() + ItemDetailModel.ItemUnitMeasure,
                            Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(Constants.AVAILABLE_STOCK_MSG,
                        Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                    
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task<bool> CheckLiquorTotal(ItemsDetailModel obj)
        {
            try
            {
                // The cast needs GetAllRecords to return a List<CartItemsTable>; any other
                // collection type throws InvalidCastException.
                List<CartItemsTable> cartitems = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();

                if (cartitems?.Count > 0)
                {
                    // Only rows flagged as liquor count toward the limits.
                    List<CartItemsTable> liquor = cartitems?.Where(o => o.ISLIQUOR_AVAILABLE == true)?.ToList();

                    if (liquor.Count > 0)
                    {
                        List<CartItemsTable> cartliquor = liquor.Where(w => w.ITEM_ID == obj.ItemId).ToList();
                        if (obj.LiquorType == "Soft")
                        {
                            // Sums LiquorCalculation over every Soft row, including this item's
                            // own row, and adds one more unit of this item: with a sum of 8,
                            // ItmUnit 1.5 and SoftMaxQuantity 10, 9.5 is allowed, while a sum of 9
                            // gives 10.5 and is refused.
                            var sum = liquor.Where(p => p.LIQUOR_TYPE == "Soft").Sum(x => WeightCalService.LiquorCalculation(x.ITEM_SIZE,x.CART_ITEM_QTY));

                            if (sum + obj.ItmUnit <= Settings.SoftMaxQuantity)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if (obj.LiquorType == "Hard")
                        {
                            // Hard rows are totalled separately and compared with HardMaxQuantity
                            // in the same way.
                            var sum = liquor.Where(p => p.LIQUOR_TYPE == "Hard").Sum(x => WeightCalService.LiquorCalculation(x.ITEM_SIZE, x.CART_ITEM_QTY));
                            if (sum + obj.ItmUnit <= Settings.HardMaxQuantity)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }


                    // Reached when the cart has rows but none are liquor, or when LiquorType is
                    // neither Soft nor Hard; both allow the add without comparing ItmUnit to a
                    // maximum.
                    return true;
                }
                else
                {
                    // With an empty cart only the size of the single unit being added is compared
                    // with the maximum.
                    if (obj.LiquorType == "Soft")
                    {
                        if (obj.ItmUnit <= Settings.SoftMaxQuantity)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (obj.LiquorType == "Hard")
                    {
                        if (obj.ItmUnit <= Settings.HardMaxQuantity)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                
                // Liquor types other than Soft and Hard are allowed.
                return true;
            }
            catch (Exception ex)
            {
                // Rethrown to IncrementItems, whose catch tracks it and skips the increment.
                throw ex;
            }

        }

        private async void Additemtocart()
        {
            try
            {
                List<CartItemsTable> currentCartItemsAsList;
                // Read before any write, so currentCartItemsAsList is the cart as it was before
                // this change; the "added" popup check below depends on that.
                var currentCartItem = await CartItemsRepository.GetAllRecords();
                if (currentCartItem != null)
                {
                    currentCartItemsAsList = (List<CartItemsTable>)currentCartItem;
                    // Every existing row has its order number cleared and is written back through
                    // InsertRecord.
                    foreach (var addedItem in currentCartItemsAsList)
                    {
                        addedItem.CART_ITEM_ODER_NO = null;
                        await CartItemsRepository.InsertRecord(addedItem);
                    }
                }
                else
                {
                    currentCartItemsAsList = new List<CartItemsTable>();
                }
                // Runs on every add and remove, before the new row is built; its own errors are
                // tracked inside it and do not stop the cart write.
                await ShowNexusRegistrationPopupIfRequired(ItemData);
                // A zero count writes no row for this item; the remove path has already deleted
                // it.
                if (ItemDetailModel.ItemCount > 0)
                {
                    var Cart_Item = new CartItemsTable();
                    Cart_Item.ITEM_ID = string.IsNullOrEmpty(ItemDetailModel.ItemId) ? string.Empty : ItemDetailModel.ItemId;
                    Cart_Item.CART_ADDEDTIME = DateTime.Now;
                    Cart_Item.ITEM_NAME = string.IsNullOrEmpty(ItemDetailModel.ItemName) ? string.Empty : ItemDetailModel.ItemName;
                    // The price text goes through ExtractPrice and then GetValueDouble to become a
                    // number.
                    Cart_Item.CART_ITEM_PRICE = CommonMethodsService.GetValueDouble(CommonMethodsService.ExtractPrice(ItemDetailModel.ItemPrice));
                    Cart_Item.CART_ITEM_QTY = ItemDetailModel.ItemCount;
                    Cart_Item.CART_ITEM_DISCOUNTED_PRICE = CommonMethodsService.GetValueDouble(CommonMethodsService.ExtractPrice(ItemDetailModel.ItemDiscountedPrice));
                    Cart_Item.CART_ITEM_DISCOUNTLBL = string.IsNullOrEmpty(ItemDetailModel.ItemDiscountLbl) ? string.Empty : ItemDetailModel.ItemDiscountLbl;
                    Cart_Item.CART_ITEM_WEIGHT = string.IsNullOrEmpty(ItemDetailModel.ItemWeight) ? string.Empty : ItemDetailModel.ItemWeight;
                    Cart_Item.CART_ITEM_UNIT_VALIDATION = ItemDetailModel.ItemUnitValidation;
                    // Unit, slab, stock, minimum, base quantity and liquor data come from
                    // ItemData, not from the bound copy.
                    Cart_Item.CART_ITEM_QTY_METRIX = ItemData.ItemUnitMesure;
                    Cart_Item.CART_ITEM_SLAB_QTY = ItemData.ItemSlab;
                    Cart_Item.CART_ITEM_AVAILABLE_STOCK = ItemData.AvailableStock;
                    Cart_Item.ITEM_MIN_PER_ORDER = ItemData.ItemMinPerOrder;
                    Cart_Item.ITEM_BASE_QTY = ItemData.BaseQty;
                    Cart_Item.ISLIQUOR_AVAILABLE = ItemData.IsLiquorAvailable;
                    Cart_Item.LIQUOR_TYPE = ItemData.LiquorType;
                    Cart_Item.ITEM_SIZE = ItemData.itmUnit;
                    //ItemDetails promotion
                    Cart_Item.CART_ITEM_PROMO_LABEL = ItemDetailModel.PromotionLable;
                    Cart_Item.CART_ITEM_PROMO_DISCOUNT_TYPE = ItemDetailModel.DiscountType;
                    // Holds the regular price when the item has no promotion price, because of the
                    // fallback in Initialize.
                    Cart_Item.CART_ITEM_PROMO_PRICE = ItemDetailModel.PromotionPrice;
                    Cart_Item.CART_ITEM_PROMO_SAVE_PRICE = ItemDetailModel.SavePrice;
                    // Initialize never sets Currency, so this stores whatever the model already
                    // held.
                    Cart_Item.CART_ITEM_PROMO_CURRENCY = ItemDetailModel.Currency;
                    Cart_Item.CART_ITEM_PROMO_PERCENTAGE = ItemDetailModel.PromotionPercentage;
                    Cart_Item.CART_ITEM_PROMO_ISPROMO_APPLICABLE = ItemDetailModel.IsPromotionApplicable;
                    Cart_Item.CART_ITEM_PROMO_ID = ItemDetailModel.PromotionId;
                    Cart_Item.CART_ITEM_PROMO_CODE = ItemDetailModel.PromotionCode;
                    Cart_Item.CART_ITEM_PROMO_NAME = ItemDetailModel.PromotionName;
                    Cart_Item.CART_ITEM_PROMO_MESSAGE = ItemDetailModel.PromotionMessage;
                    Cart_Item.CART_ITEM_PROMO_MAX_QNTY = ItemDetailModel.MaxPromoQnty;
                    Cart_Item.CART_ITEM_PROMO_MIN_QNTY = itemDetailModel.MinPromoQnty;
                    Cart_Item.CART_ITEM_ODER_NO = null;
                    await CartItemsRepository.InsertRecord(Cart_Item);
                    // The popup shows only when the item had no row before this change, i.e. on
                    // its first add.
                    var currntcartItem = currentCartItemsAsList .Any(cus => cus.ITEM_ID == ItemData.ItemId);
                    if (!currntcartItem)
                    {
                        await PopupNavigation.Instance.PushAsync(new NotificationPopup (200){ Message = "Item added to cart"});
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Builds the quantity text for the bound model from its current count.
        /// </summary>
        private string DisplayQty(ItemsDetailModel obj)
        {
            try
            {
                // Stays "0" when the weight text matches neither rule below.
                var qty = "0";
                var conditionQty = WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemCount);

                // A weight equal to the base display quantity shows the bare number; otherwise the
                // unit is appended only when the weight text contains it, e.g. quantity 500, unit
                // "g" and weight "500g" give "500g".
                if (obj.ItemWeight == obj.BaseQtyForDisplay)
                {
                    qty = conditionQty.ToString();
                }
                else if (obj.ItemWeight.Contains(obj.ItemUnitMeasure))
                {
                    qty = conditionQty.ToString() + obj.ItemUnitMeasure;
                }

                return qty;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                // Tracked here and then rethrown, so a calling method that catches it tracks it a
                // second time.
                throw ex;

            }
        }

        /// <summary>
        /// Same rule as DisplayQty, applied to the navigation model with ItemQty and
        /// ItemUnitMesure.
        /// </summary>
        private string GetDisplayAddQty(ItemsCategoryHomeModel obj)
        {
            try
            {
                var qty = "0";
                var conditionQty = WeightCalService.WeightCalculation(obj.ItemMinPerOrder, obj.ItemSlab, obj.ItemQty);

                if (obj.ItemWeight == obj.BaseQtyForDisplay)
                {
                    qty = conditionQty.ToString();
                }
                else if (obj.ItemWeight.Contains(obj.ItemUnitMesure))
                {
                    qty = conditionQty.ToString() + obj.ItemUnitMesure;
                }

                return qty;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;

            }
        }

        /// <summary>
        /// Checks whether one more unit stays within ItemUnitValidation; the parameter hides the
        /// property of the same name.
        /// </summary>
        private bool IsMaximum(ItemsDetailModel ItemDetailModel)
        {
            // Quantity for the next count, count + 1, converted through the same calculation that
            // the display uses.
            var calItemCount  = WeightCalService.WeightCalculation(ItemDetailModel.ItemMinPerOrder, 
                ItemDetailModel.ItemSlab, ItemDetailModel.ItemCount+1);

            return PromotionService.CheckMaximum(calItemCount, ItemDetailModel.ItemUnitValidation);
        }

        /// <summary>
        /// Leaves the decision to PromotionService and opens the registration popup with no
        /// navigation data; failures are tracked and not passed on, so the cart update continues.
        /// </summary>
        private async Task ShowNexusRegistrationPopupIfRequired(ItemsCategoryHomeModel obj)
        {
            try
            {
                if (PromotionService.ShouldShowNexusPopup(obj))
                {
                    await NavigationService
                        .NavigateToPopupAsync<NexusRegistrationNotificationViewModel>(null);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Updates the navigation model in place with the quantity already in the cart and returns
        /// the same instance.
        /// </summary>
        private async Task<ItemsCategoryHomeModel> UpdateItemListWithAlradyAddedQty(
            ItemsCategoryHomeModel itemsCategoryHomeModel)
        {
            try
            {
                var model = itemsCategoryHomeModel;

                var currentCartItem = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
                // A null or empty cart leaves ItemQty, DisplayAddQty and IsItemInMyCart as they
                // arrived.
                if (currentCartItem?.Count > 0)
                {
                    var itemsCategoryAddedItemInCart =
                        currentCartItem.Where(m => m.ITEM_ID == model.ItemId).FirstOrDefault();
                    // An item with no matching row gets quantity 0; a match takes its stored
                    // CART_ITEM_QTY.
                    model.ItemQty = itemsCategoryAddedItemInCart == null ? 0 : itemsCategoryAddedItemInCart.CART_ITEM_QTY;
                    model.DisplayAddQty = GetDisplayAddQty(model);
                    model.IsItemInMyCart = itemsCategoryAddedItemInCart == null ? false : true;
                }

                return model;
            }
            catch (Exception ex)
            {
                // Rethrown to Initialize, whose catch tracks it, so the field copies never run.
                throw ex;
            }
        }
        #endregion
    }
}
