/*
 * Loads one campaign showcase from the server and exposes its parts as bindable collections.
 * Initialize reads the page type from the navigation data, builds the request with the store or
 * the delivery address as the pickup setting decides, and shows a loading mask while posting. On
 * success it replaces each collection wholesale, so the page rebinds. The tap commands hand the
 * tapped group, brand or product on to the brands page or the item detail page. Group and brand
 * taps pass along the page type saved by Initialize, so they carry a type only after Initialize
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.BrandsPage.ViewModel;
using NorteZa.HomeModule.CampaignPage.Model;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorteZa.HomeModule.CampaignPage.ViewModel
{
    /// <summary>
    /// A campaign's showcase page: its banners, campaign groups, brands, featured products and
    /// best sellers, from the custom page call for the type passed on navigation
    /// (CustomPageNavigation). A group or a brand opens its products on the brands page; a
    /// product opens its detail page.
    /// </summary>
    public class CampaignPageViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Set by Initialize and reused by the group and brand taps, so the brands page asks for
        /// the same campaign type. It is null before Initialize.
        /// </summary>
        private string pageType;
        private Campaign _campaign;
        private ObservableCollection<CampaignBannerList> _bannerList = new ObservableCollection<CampaignBannerList>();
        private ObservableCollection<CampaignGroupList> _categoryList = new ObservableCollection<CampaignGroupList>();
        private ObservableCollection<BrandList> _brandList = new ObservableCollection<BrandList>();
        private ObservableCollection<ProductModel> _featuredProductsList = new ObservableCollection<ProductModel>();
        private ObservableCollection<ProductModel> _bestSellersList = new ObservableCollection<ProductModel>();
        private double _utilityViewHeight = 200;

        public Campaign Campaign
        {
            get { return _campaign; }
            set
            {
                _campaign = value;
                OnPropertyChanged(nameof(Campaign));
            }
        }

        /// <summary>
        /// Every list setter swaps in a whole new collection and raises PropertyChanged, so bound
        /// views rebind. The fields start as empty collections, so the page binds to empty lists
        /// rather than null before the data arrives.
        /// </summary>
        public ObservableCollection<CampaignBannerList> BannerList
        {
            get { return _bannerList; }
            set
            {
                _bannerList = value;
                OnPropertyChanged(nameof(BannerList));
            }
        }

        public ObservableCollection<CampaignGroupList> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                OnPropertyChanged(nameof(CategoryList));
            }
        }

        public ObservableCollection<BrandList> BrandList
        {
            get { return _brandList; }
            set
            {
                _brandList = value;
                OnPropertyChanged(nameof(BrandList));
            }
        }

        public ObservableCollection<ProductModel> FeaturedProductsList
        {
            get { return _featuredProductsList; }
            set
            {
                _featuredProductsList = value;
                OnPropertyChanged(nameof(FeaturedProductsList));
            }
        }

        public ObservableCollection<ProductModel> BestSellersList
        {
            get { return _bestSellersList; }
            set
            {
                _bestSellersList = value;
                OnPropertyChanged(nameof(BestSellersList));
            }
        }

        public double UtilityViewHeight
        {
            get { return _utilityViewHeight; }
            set
            {
                _utilityViewHeight = value;
                OnPropertyChanged(nameof(UtilityViewHeight));
            }
        }

        /// <summary>
        /// Read from settings on every get. No change notification is raised for it.
        /// </summary>
        public string DefaultCategoryImage => Helpers.Settings.Settings.defaultCategoryImage;

        public ICommand CategoryTappedCommand { get; set; }
        public ICommand BrandTappedCommand { get; set; }
        public ICommand FeaturedItemTappedCommand { get; set; }
        public ICommand BestSellersItemTappedCommand { get; set; }

        public CampaignPageViewModel(IApiResponseDeserializer apiResponseDeserializer)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            // Each command is typed to the item its template passes. The lambdas are async void,
            // so an exception thrown while navigating is not caught here.
            CategoryTappedCommand = new Command<CampaignGroupList>(async (x) => await ExecuteCategoryTapped(x));
            BrandTappedCommand = new Command<BrandList>(async (x) => await ExecuteBrandTapped(x));
            FeaturedItemTappedCommand = new Command<ProductModel>(async (x) => await ExecuteProductTapped(x));
            // Featured products and best sellers share one handler because both lists hold
            // ProductModel.
            BestSellersItemTappedCommand = new Command<ProductModel>(async (x) => await ExecuteProductTapped(x));
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Takes either a CustomPageNavigation or a bare string. Anything else leaves
                // pageType null, and the request then goes out with no type.
                pageType = (navigationData as CustomPageNavigation)?.type ?? navigationData as string;
                // Only page 0, of Constants.DEFAULT_PAGE_COUNT entries, is requested; nothing here
                // asks for later pages.
                var parameters = new ParametersObject() { pageNo = 0, pageSize = Constants.DEFAULT_PAGE_COUNT };
                // Pickup sends the chosen outlet with an empty address id, and delivery sends the
                // address id with an empty store id. The server thus gets the store for pickup or
                // the address for delivery, with the other left empty.
                if (Helpers.Settings.Settings.pickupFlag)
                {
                    parameters.deliveryAddressId = string.Empty;
                    parameters.storeId = Helpers.Settings.Settings.outletIdFlag;
                }
                else
                {
                    parameters.deliveryAddressId = Helpers.Settings.Settings.deliveryAddressIdFlag;
                    parameters.storeId = string.Empty;
                }
                var request = new CustomPageRequestModel()
                {
                    type = pageType,
                    parameters = parameters,
                    appInfo = AppInfo.Version.ToString(),
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };

                // The finally block hides this mask on every path, exceptions included.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                HttpResponseMessage response = await ApiManager.GetCustomPage(request);
                // A non-success status code shows nothing and leaves the lists as they were.
                if (response.IsSuccessStatusCode)
                {
                    var model = await ApiResponseDeserializer.GetResponseDeserialized<CustomPageResponseModel>(response);
                    // A success flag with a null result, or a failure with no error object, also
                    // leaves the lists unchanged and shows no message.
                    if (model.isSuccess && model.result != null)
                    {
                        Campaign = model.result.campaign;
                        // A list missing from the reply becomes an empty collection through
                        // ToCollection, so its section shows empty instead of binding to null.
                        BannerList = ToCollection(model.result.campaignBannerList);
                        CategoryList = ToCollection(model.result.campaignGroupList);
                        BrandList = ToCollection(model.result.brandList);
                        FeaturedProductsList = ToCollection(model.result.featuredProductsList);
                        BestSellersList = ToCollection(model.result.bestSellersList);
                    }
                    else if (model.error != null)
                    {
                        // Hidden before the alert so the mask does not cover it. Calling
                        // HideLoading again in finally is harmless to this path.
                        DialogService.HideLoading();
                        await DialogService.ShowAlertAsync(model.error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures of the request or of deserialising are only tracked here. The page
                // keeps whatever lists it already had.
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        private static ObservableCollection<T> ToCollection<T>(List<T> list)
        {
            // Copies the items into a new collection; a null list gives an empty one.
            return new ObservableCollection<T>(list ?? new List<T>());
        }

        private async Task ExecuteCategoryTapped(CampaignGroupList group)
        {
            // A null tapped item is ignored; the brand and product handlers guard the same way.
            if (group == null)
            {
                return;
            }
            // The brands page gets the campaign type, the group's imageURL and the group itself.
            // Brand taps send mobileImageURL and the brand instead.
            await NavigationService.NavigateToAsync<BrandsPageViewModel>(new BrandsPageNavigation()
            {
                type = pageType,
                imageUrl = group.imageURL,
                CampaignGroupListProperty = group
            });
        }

        private async Task ExecuteBrandTapped(BrandList brand)
        {
            if (brand == null)
            {
                return;
            }
            await NavigationService.NavigateToAsync<BrandsPageViewModel>(new BrandsPageNavigation()
            {
                type = pageType,
                imageUrl = brand.mobileImageURL,
                BrandListProperty = brand
            });
        }

        private async Task ExecuteProductTapped(ProductModel product)
        {
            if (product == null)
            {
                return;
            }
            // The detail page receives an ItemsCategoryHomeModel built from the product, not the
            // ProductModel itself.
            await NavigationService.NavigateToAsync<ItemsDetailViewModel>(ToItemsCategoryHomeModel(product));
        }

        /// <summary>
        /// The item model the item detail page reads, made from a showcase product (prices as
        /// display text with the currency, weight as quantity and unit, or the display text for
        /// items sold by count).
        /// </summary>
        public static ItemsCategoryHomeModel ToItemsCategoryHomeModel(ProductModel product)
        {
            // The price is DefaultCurrency, a space, then pricePerUnit formatted as N2, e.g.
            // 1250.5 gives "1,250.50" in an English culture. The weight is baseQtyForDisplay when
            // unitMeasure is "NO", otherwise baseQty joined to the unit, e.g. 500 and "g" give
            // "500g". The percentage is floored, so "12.7" gives "12", and empty text gives "0".
            // double.Parse uses the current culture and throws on text it cannot read. A stock of
            // 0 or less marks the item unavailable.
            return new ItemsCategoryHomeModel()
            {
                ItemId = product.id,
                ItemName = product.name,
                ItemDescription = product.description,
                ItemImage = product.thumbnail,
                ItemImages = new List<string>() { product.thumbnail },
                ItemPrice = Helpers.Settings.Settings.DefaultCurrency + " " + product.pricePerUnit.ToString("N2"),
                ItemWeight = product.unitMeasure == "NO" ? product.baseQtyForDisplay : product.baseQty + product.unitMeasure,
                ItemUnitMesure = product.unitMeasure,
                ItemUnitValidation = product.maxPerOrder,
                ItemMinPerOrder = product.minPerOrder,
                ItemSlab = product.slab,
                BaseQty = product.baseQty,
                BaseQtyForDisplay = product.baseQtyForDisplay,
                AvailableStock = product.availableStock,
                departmentId = product.departmentId,
                subDepartmentId = product.subDepartmentId,
                IsLiquorAvailable = product.isLiquorAvailable,
                LiquorType = product.liquorType,
                itmUnit = product.itmUnit,
                PromotionId = product.promotionId,
                PromotionCode = product.promotionCode,
                PromotionName = product.promotionName,
                PromotionLable = product.promotionLable,
                PromotionMessage = product.promotionMessage,
                DiscountType = product.discountType,
                PromotionPrice = product.promotionPrice,
                SavePrice = product.savePrice,
                PromotionPercentage = string.IsNullOrEmpty(product.promotionPercentage) ? "0" : Math.Floor(double.Parse(product.promotionPercentage)).ToString(),
                Currency = product.currency,
                IsPromotionApplicable = product.isPromotionApplicable,
                IsItemAvailable = product.availableStock > 0
            };
        }
    }
}
