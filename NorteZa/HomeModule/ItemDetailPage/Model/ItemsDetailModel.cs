/*
 * Holds one item's detail data as bindable properties: identity, images, pricing, promotion, stock
 * and quantity rules. Each property setter stores its value and then calls the inherited
 * NotifyPropertyChanged with the property's name, so bound views refresh. Availability is stored
 * as one flag. Two read-only properties are derived from that flag, and the flag's setter
 * announces all three. The display image setter also queues a cache purge on the main thread. The
 * three auto-properties at the end raise no notifications.
 */
using FFImageLoading.Forms;
using NorteZa.Utills;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NorteZa.HomeModule.ItemDetailPage.Model
{
	public class ItemsDetailModel : ObservableObject
	{
		private string itemId;
		private double itemCount;
		private string itemImage;
		/// <summary>
		/// This public field is the storage behind ItemImages. Assigning the field directly skips
		/// the ItemImages change notification.
		/// </summary>
		public List<string> itemImages;
		private string itemName;
		private string itemPrice;
		private string itemDiscountedPrice;
		private string itemWeight;
		private string displyItemWeight;
		private string itemDiscountLbl;
		private string itemDescription;
		private double itemUnitValidation;
		private string displayAddQty;

		private string itemUnitMeasure;
		private double itemSlab;
		private string displayImg;
		private bool _isItemAvailable;
		private string promotionLable;
		private string discountType;
		private string promotionPrice;
		private string currency;
		private string savePrice;
		private string promotionPercentage;
		private bool isPromotionApplicable;
		private string promotionId;
		private string promotionCode;
		private string promotionName;
		private string promotionMessage;
		private double maxPromoQnty;
		private double minPromoQnty;
		private double availableStock;
		private double itemMinPerOrder;
		private string baseQtyForDisplay;

		/// <summary>
		/// Each property below stores its value and then raises a notification whose string must
		/// match the property name exactly. That includes spellings such as ItemWeightDisply and
		/// PromotionLable. If a string differs from its property name, bindings to that property
		/// are not refreshed.
		/// </summary>
		public string ItemId
		{
			get { return itemId; }
			set
			{
				itemId = value;
				NotifyPropertyChanged("ItemId");
			}
		}

		public List<string> ItemImages
		{
			get { return itemImages; }
			set
			{
				itemImages = value;
				NotifyPropertyChanged("ItemImages");
			}
		}

		/// <summary>
		/// The setter stores the new path and queues an FFImageLoading cache invalidation for that
		/// path, across all cache types, on the main thread. It then raises the notification at
		/// once without waiting for the invalidation to finish. The cache key used is the new
		/// value, not the previous one.
		/// </summary>
		public string DisplayImage
		{
			get { return displayImg; }
			set
			{
				displayImg = value;
				Device.BeginInvokeOnMainThread(async () =>
				{
					await CachedImage.InvalidateCache(displayImg,
							   FFImageLoading.Cache.CacheType.All,
							   true);
				});
				NotifyPropertyChanged("DisplayImage");
			}
		}

		/// <summary>
		/// Counts, slabs, promotion limits and stock are all held as double, so fractional
		/// quantities are representable.
		/// </summary>
		public double ItemCount
		{
			get { return itemCount; }
			set
			{
				itemCount = value;
				NotifyPropertyChanged("ItemCount");
			}
		}

		public string ItemImage
		{
			get { return itemImage; }
			set
			{
				itemImage = value;
				NotifyPropertyChanged("ItemImage");
			}
		}

		public string ItemName
		{
			get { return itemName; }
			set
			{
				itemName = value;
				NotifyPropertyChanged("ItemName");
			}
		}

		/// <summary>
		/// Prices, discounts, savings and percentages are stored as text. Nothing in this class
		/// parses them or computes with them.
		/// </summary>
		public string ItemPrice
		{
			get { return itemPrice; }
			set
			{
				itemPrice = value;
				NotifyPropertyChanged("ItemPrice");
			}
		}

		public string ItemDiscountedPrice
		{
			get { return itemDiscountedPrice; }
			set
			{
				itemDiscountedPrice = value;
				NotifyPropertyChanged("ItemDiscountedPrice");
			}
		}

		public string ItemWeight
		{
			get { return itemWeight; }
			set
			{
				itemWeight = value;
				NotifyPropertyChanged("ItemWeight");
			}
		}

		public string ItemWeightDisply
		{
			get { return displyItemWeight; }
			set
			{
				displyItemWeight = value;
				NotifyPropertyChanged("ItemWeightDisply");
			}
		}

		public string ItemDiscountLbl
		{
			get { return itemDiscountLbl; }
			set
			{
				itemDiscountLbl = value;
				NotifyPropertyChanged("ItemDiscountLbl");
			}
		}

		/// <summary>
		/// IsItemNotAvailable and ItemAvailabilityDetails are computed from this field and have no
		/// setters. This setter must therefore raise their notifications too. Without those calls,
		/// bound views would keep showing the old availability.
		/// </summary>
		public bool IsItemAvailable
		{
			get { return _isItemAvailable; }
			set
			{
				_isItemAvailable = value;
				NotifyPropertyChanged("IsItemAvailable");
				NotifyPropertyChanged("IsItemNotAvailable");
				NotifyPropertyChanged("ItemAvailabilityDetails");
			}
		}

		public bool IsItemNotAvailable
		{
			get { return !_isItemAvailable; }
		}

		/// <summary>
		/// Picks one of two constant texts from the flag: false gives DEFAULT_STOCK_UNAVAILABLE,
		/// true gives DEFAULT_STOCK_AVAILABLE.
		/// </summary>
		public string ItemAvailabilityDetails
		{
			get
			{
				if (!IsItemAvailable)
				{
					return Constants.DEFAULT_STOCK_UNAVAILABLE;
				}
				else
				{
					return Constants.DEFAULT_STOCK_AVAILABLE;
				}
			}
		}

		public string ItemDescription
		{
			get { return itemDescription; }
			set
			{
				itemDescription = value;
				NotifyPropertyChanged("ItemDescription");
			}
		}
		public double ItemUnitValidation
		{
			get { return itemUnitValidation; }
			set
			{
				itemUnitValidation = value;
				NotifyPropertyChanged("ItemUnitValidation");
			}
		}
		public string DisplayAddQty
		{
			get { return displayAddQty; }
			set
			{
				displayAddQty = value;
				NotifyPropertyChanged("DisplayAddQty");
			}
		}
		public string ItemUnitMeasure
		{
			get { return itemUnitMeasure; }
			set
			{
				itemUnitMeasure = value; ;
				NotifyPropertyChanged("ItemUnitMeasure");
			}
		}
		public double ItemSlab
		{
			get { return itemSlab; }
			set
			{
				itemSlab = value;
				NotifyPropertyChanged("ItemSlab");
			}
		}
		public string PromotionLable
		{
			get { return promotionLable; }
			set
			{
				promotionLable = value;
				NotifyPropertyChanged("PromotionLable");
			}
		}
		public string DiscountType
		{
			get { return discountType; }
			set
			{
				discountType = value;
				NotifyPropertyChanged("DiscountType");
			}
		}
		public string PromotionPrice
		{
			get { return promotionPrice; }
			set
			{
				promotionPrice = value;
				NotifyPropertyChanged("PromotionPrice");
			}
		}
		public string SavePrice
		{
			get { return savePrice; }
			set
			{
				savePrice = value;
				NotifyPropertyChanged("SavePrice");
			}
		}
		public string PromotionPercentage
		{
			get { return promotionPercentage; }
			set
			{
				promotionPercentage = value;
				NotifyPropertyChanged("PromotionPercentage");
			}
		}

		public string Currency
		{
			get { return currency; }
			set
			{
				currency = value;
				NotifyPropertyChanged("Currency");
			}
		}
		public bool IsPromotionApplicable
		{
			get { return isPromotionApplicable; }
			set
			{
				isPromotionApplicable = value;
				NotifyPropertyChanged("IsPromotionApplicable");
			}
		}
		public string PromotionId
		{
			get { return promotionId; }
			set
			{
				promotionId = value;
				NotifyPropertyChanged("PromotionId");
			}
		}
		public string PromotionCode
		{
			get { return promotionCode; }
			set
			{
				promotionCode = value;
				NotifyPropertyChanged("PromotionCode");
			}
		}
		public string PromotionName
		{
			get { return promotionName; }
			set
			{
				promotionName = value;
				NotifyPropertyChanged("PromotionName");
			}
		}
		public string PromotionMessage
		{
			get { return promotionMessage; }
			set
			{
				promotionMessage = value;
				NotifyPropertyChanged("PromotionMessage");
			}
		}

		/// <summary>
		/// The setters accept any double, including negatives. No check ties MinPromoQnty,
		/// MaxPromoQnty, AvailableStock or ItemMinPerOrder to one another.
		/// </summary>
		public double MaxPromoQnty
		{
			get { return maxPromoQnty; }
			set
			{
				maxPromoQnty = value;
				NotifyPropertyChanged("MaxPromoQnty");
			}
		}
		public double MinPromoQnty
		{
			get { return minPromoQnty; }
			set
			{
				minPromoQnty = value;
				NotifyPropertyChanged("MinPromoQnty");
			}
		}
		public double AvailableStock
		{
			get { return availableStock; }
			set
			{
				availableStock = value;
				NotifyPropertyChanged("AvailableStock");
			}
		}
		public double ItemMinPerOrder
		{
			get { return itemMinPerOrder; }
			set
			{
				itemMinPerOrder = value;
				NotifyPropertyChanged("ItemMinPerOrder");
			}
		}
		public string BaseQtyForDisplay
		{
			get { return baseQtyForDisplay; }
			set
			{
				baseQtyForDisplay = value;
				NotifyPropertyChanged("BaseQtyForDisplay");
			}
		}
		/// <summary>
		/// These auto-properties raise no notification. A bound view sees a value only when it
		/// reads the property, and it is not refreshed by later changes.
		/// </summary>
		public Boolean IsLiquorAvailable { get; set; }
		public string LiquorType { get; set; }
		public double ItmUnit { get; set; }

		/// <summary>
		/// Passes false to the ObservableObject constructor and does nothing else.
		/// </summary>
		public ItemsDetailModel() : base(false)
		{
		}
	}
}
