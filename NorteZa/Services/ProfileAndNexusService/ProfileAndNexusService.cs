using Fusillade;
using Microsoft.AppCenter.Crashes;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices;
using NorteZa.Utills;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorteZa.Services.ProfileAndNexusService
{
    /// <summary>
    /// The Nexus registration fee: a product (code Settings.NexusProductCode, from the client
    /// settings) that a shopper puts in the cart to join Nexus. Settings.NexusItemId and
    /// Settings.NexusItemAddedToCart record it.
    /// </summary>
    public class ProfileAndNexusService : IProfileAndNexusService
    {
        readonly IApiService<IRentenorApi> rentenorApi;
        readonly IApiResponseDeserializer apiResponseDeserializer;
        readonly IRepositoryService<CartItemsTable> cartItemsRepository;

        /// <summary>
        /// The one Locator uses (it registers no IApiService): each search then goes to
        /// RentenorApiConfig.ApiUrl as it is at that moment, like the view models' own ApiManager.
        /// </summary>
        public ProfileAndNexusService(IApiResponseDeserializer apiResponseDeserializer, IRepositoryService<CartItemsTable> cartItemsRepository)
            : this(null, apiResponseDeserializer, cartItemsRepository)
        {
        }

        public ProfileAndNexusService(IApiService<IRentenorApi> rentenorApi, IApiResponseDeserializer apiResponseDeserializer, IRepositoryService<CartItemsTable> cartItemsRepository)
        {
            this.rentenorApi = rentenorApi;
            this.apiResponseDeserializer = apiResponseDeserializer;
            this.cartItemsRepository = cartItemsRepository;
        }

        /// <summary>
        /// Puts one fee line in the cart and records it in the settings. Returns false, adding
        /// nothing, for a null item or when the item is already in the cart.
        /// </summary>
        public async Task<bool> AddNexusRegistrationFeeToCart(ItemsCategoryHomeModel item)
        {
            if (item == null || string.IsNullOrEmpty(item.ItemId) || await IsNexusProductAlreadyExistsInCart(item))
            {
                return false;
            }
            var added = await cartItemsRepository.Insert(new CartItemsTable
            {
                ITEM_ID = item.ItemId,
                ITEM_NAME = item.ItemName,
                CART_ITEM_QTY = Math.Max(1, item.ItemQty),
                CART_ADDEDTIME = DateTime.Now,
                CART_ITEM_PRICE = item.ItemPrice.ExtractPrice().GetValueDouble(),
                CART_ITEM_DISCOUNTED_PRICE = item.ItemDiscountedPrice.ExtractPrice().GetValueDouble(),
                CART_ITEM_WEIGHT = item.ItemWeight ?? string.Empty,
                CART_ITEM_DISCOUNTLBL = item.ItemDiscountLbl ?? string.Empty,
                CART_ITEM_UNIT_VALIDATION = item.ItemUnitValidation,
                CART_ITEM_SLAB_QTY = item.ItemSlab,
                CART_ITEM_QTY_METRIX = item.ItemUnitMesure,
                CART_ITEM_AVAILABLE_STOCK = item.AvailableStock,
                ITEM_MIN_PER_ORDER = item.ItemMinPerOrder,
                ITEM_BASE_QTY = item.BaseQty
            });
            if (added)
            {
                Settings.NexusItemId = item.ItemId;
                Settings.NexusItemAddedToCart = true;
            }
            return added;
        }

        /// <summary>
        /// Looks the fee product up with the product search (POST shared-service/search, as
        /// ApiManager.SearchItems sends it, at the chosen store or delivery address). Null when no
        /// product code is set, the server cannot be reached, the call fails or nothing is found.
        /// </summary>
        public async Task<ItemsCategoryHomeModel> GetNexusProductAsync()
        {
            var code = Settings.NexusProductCode;
            if (string.IsNullOrWhiteSpace(code))
            {
                return null;
            }
            var request = new SearchRequestModel
            {
                type = Constants.SEARCH_PRODUCTS,
                parameters = new SearchRequestParamModel
                {
                    deliveryAddressId = Settings.pickupFlag ? string.Empty : Settings.deliveryAddressIdFlag,
                    storeId = Settings.pickupFlag ? Settings.outletIdFlag : string.Empty,
                    freeText = string.Empty,
                    pageNo = 0,
                    pageSize = 1,
                    itemIds = new List<string> { code }
                },
                clientId = Constants.CLIENT_ID,
                deviceId = Constants.DEVICE_ID,
                deviceType = Constants.DEVICE_TYPE,
                AppInfo = AppInfo.Version.ToString()
            };
            HttpResponseMessage response;
            try
            {
                var api = rentenorApi ?? new ApiService<IRentenorApi>(RentenorApiConfig.ApiUrl);
                response = await api.GetApi(Priority.UserInitiated).Search(RentenorApiConfig.Environment, request, $"Bearer {Settings.CurrentAccessToken}");
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is ApiRequestException || ex is TaskCanceledException)
            {
                Crashes.TrackError(ex);
                return null;
            }
            if (response == null || !response.IsSuccessStatusCode)
            {
                return null;
            }
            var search = await apiResponseDeserializer.GetResponseDeserialized<SearchResponse>(response);
            var product = search?.isSuccess == true ? search.result?.FirstOrDefault() : null;
            return product == null ? null : ToItem(product);
        }

        /// <summary>
        /// True when the cart holds a line of the item (or, for a null item, of the recorded fee
        /// product).
        /// </summary>
        public async Task<bool> IsNexusProductAlreadyExistsInCart(ItemsCategoryHomeModel item)
        {
            var id = item?.ItemId ?? Settings.NexusItemId;
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            return await cartItemsRepository.Get(row => row.ITEM_ID == id) != null;
        }

        /// <summary>
        /// Takes the recorded fee product's line out of the cart, if there is one, and clears
        /// Settings.NexusItemAddedToCart.
        /// </summary>
        public async Task RemoveNexusProductIfExist()
        {
            var id = Settings.NexusItemId;
            if (!string.IsNullOrEmpty(id))
            {
                await cartItemsRepository.Remove<CartItemsTable>(row => row.ITEM_ID == id);
            }
            Settings.NexusItemAddedToCart = false;
        }

        static ItemsCategoryHomeModel ToItem(SearchResult product)
        {
            return new ItemsCategoryHomeModel
            {
                ItemId = product.id,
                ItemName = product.name,
                ItemDescription = product.description,
                ItemImage = product.thumbnail,
                ItemImages = product.image,
                ItemPrice = Settings.DefaultCurrency + " " + product.pricePerUnit.ToString("N2"),
                ItemDiscountedPrice = string.Empty,
                ItemWeight = product.unitMeasure == "NO" ? Constants.DEFAULT_UNIT_LABEL : product.baseQty + product.unitMeasure,
                ItemUnitMesure = product.unitMeasure,
                ItemUnitValidation = product.maxPerOrder,
                ItemMinPerOrder = product.minPerOrder,
                ItemSlab = product.slab,
                BaseQty = product.baseQty,
                BaseQtyForDisplay = product.baseQtyForDisplay,
                AvailableStock = product.availableStock,
                IsItemAvailable = product.availableStock > 0,
                totalItemCount = product.totalItemCount,
                departmentId = product.departmentId,
                subDepartmentId = product.subDepartmentId
            };
        }
    }
}
