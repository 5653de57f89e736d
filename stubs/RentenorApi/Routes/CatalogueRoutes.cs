// Stand-in for the shop's back end (Rentenor API): catalogue routes (home page categories,
// product search with text, category, price filter, sort and paging, campaign and brand pages)
// and the product, promotion and outlet helpers the other routes share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using static RentenorApi.RentenorServer;

namespace RentenorApi
{
    public static class CatalogueRoutes
    {
        public static void Map(WebApplication app)
        {
            Post(app, "shared-service/homepage", true, HomePage);
            Post(app, "shared-service/search", true, Search);
            Post(app, "shared-service/GetCustomPage", true, CustomPage);
            Post(app, "shared-service/GetCustomPageDetails", true, CustomPageDetails);
        }

        // ---------- outlets ----------

        /// <summary>
        /// The outlet that serves a request: the pickup store, else the store nearest to the
        /// delivery address (within the delivery distance), else the shopper's default, else the
        /// first store.
        /// </summary>
        public static (Outlet Outlet, string Error) ResolveOutlet(Call c, string storeId, string deliveryAddressId)
        {
            if (!J.Empty(storeId))
            {
                var store = c.Catalog.Outlet(storeId);
                return store == null ? (null, "Unknown pickup store.") : (store, null);
            }
            if (!J.Empty(deliveryAddressId))
            {
                if (c.User == null || !c.State.AddressOwners.TryGetValue(deliveryAddressId, out var owner) || owner != c.User.Id)
                {
                    return (null, "Unknown delivery address.");
                }
                return OutletForAddress(c, c.State.Addresses[deliveryAddressId]);
            }
            if (c.User != null && !J.Empty(c.User.DefaultObjectId))
            {
                if (c.State.Addresses.TryGetValue(c.User.DefaultObjectId, out var address))
                {
                    var (outlet, _) = OutletForAddress(c, address);
                    if (outlet != null)
                    {
                        return (outlet, null);
                    }
                }
                var store = c.Catalog.Outlet(c.User.DefaultObjectId);
                if (store != null)
                {
                    return (store, null);
                }
            }
            return (c.Catalog.Outlets.FirstOrDefault(o => o.IsActive), null);
        }

        public static (Outlet Outlet, string Error) OutletForAddress(Call c, JsonNode address)
        {
            var lat = J.Num(address, "location.latitude");
            var lon = J.Num(address, "location.longitude");
            if (lat != 0 || lon != 0)
            {
                var nearest = c.Catalog.OutletsNear(lat, lon).FirstOrDefault();
                if (nearest.Outlet == null || nearest.Km > c.Settings.MaxOutletDistanceKm)
                {
                    return (null, "Sorry, we do not deliver to this address yet.");
                }
                return (nearest.Outlet, null);
            }
            var cityId = J.Str(address, "cityId");
            return (c.Catalog.Outlets.FirstOrDefault(o => o.IsActive && o.CityId == cityId) ?? c.Catalog.Outlets.FirstOrDefault(o => o.IsActive), null);
        }

        // ---------- promotions ----------

        public static bool PromoApplies(PromotionDef p, DateTime now)
        {
            if (p == null)
            {
                return false;
            }
            if ((p.ValidFrom != default && now < p.ValidFrom) || (p.ValidTo != default && now > p.ValidTo.Date.AddDays(1)))
            {
                return false;
            }
            var days = p.Days ?? string.Empty;
            return days.Length == 0 || days.Equals("All", StringComparison.OrdinalIgnoreCase)
                || days.Split(',', ' ', ';').Any(d => d.Length >= 3 && now.DayOfWeek.ToString().StartsWith(d.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public static double PromoPrice(Product p)
        {
            var promo = p.Promotion;
            return promo.DiscountType == "%" ? Math.Round(p.Price * (1 - promo.Value / 100), 2) : Math.Round(Math.Max(0, p.Price - promo.Value), 2);
        }

        /// <summary>Price a shopper pays for one unit today.</summary>
        public static double EffectivePrice(Product p)
        {
            return PromoApplies(p.Promotion, DateTime.Now) && p.Promotion.QtyFrom <= 1 ? PromoPrice(p) : p.Price;
        }

        /// <summary>Discount on a cart line, and the quantity it covers.</summary>
        public static (double Discount, double Qty) LineDiscount(Product p, double qty)
        {
            if (!PromoApplies(p.Promotion, DateTime.Now) || qty < Math.Max(1, p.Promotion.QtyFrom))
            {
                return (0, 0);
            }
            var covered = p.Promotion.QtyTo > 0 ? Math.Min(qty, p.Promotion.QtyTo) : qty;
            return (Math.Round((p.Price - PromoPrice(p)) * covered, 2), covered);
        }

        /// <summary>
        /// One promotion under every key the app's promotion models read (search results,
        /// campaign products and cart promotions name the same facts differently).
        /// </summary>
        public static Dictionary<string, object> PromotionOut(Call c, Product p)
        {
            var promo = p.Promotion;
            var price = PromoPrice(p);
            var save = Math.Round(p.Price - price, 2);
            var percentage = promo.DiscountType == "%" ? promo.Value : Math.Round(save / p.Price * 100, 2);
            var applicable = PromoApplies(promo, DateTime.Now);
            var sym = c.Catalog.CurrencySymbol;
            var message = promo.DiscountType == "%" ? $"{promo.Value.ToString(CultureInfo.InvariantCulture)}% off" : $"Save {sym} {J.Money(save)}";
            if (promo.QtyFrom > 1)
            {
                message = $"Buy {promo.QtyFrom.ToString(CultureInfo.InvariantCulture)} or more: " + message;
            }
            var percentText = percentage.ToString(CultureInfo.InvariantCulture);
            return new Dictionary<string, object>
            {
                ["promotionId"] = promo.Id,
                ["promotionCode"] = promo.Code,
                ["promotionName"] = promo.Name,
                ["promotionLable"] = promo.Name,
                ["promotionTypeId"] = promo.TypeId,
                ["discountType"] = promo.DiscountType,
                ["promotionPrice"] = J.Money(price),
                ["savePrice"] = J.Money(save),
                ["promotionPercentage"] = percentText,
                ["isPromotionApplicable"] = applicable,
                ["minPromoQnty"] = promo.QtyFrom,
                ["maxPromoQnty"] = promo.QtyTo,
                ["promotionMessage"] = message,
                ["currency"] = sym,
                ["id"] = promo.Id,
                ["code"] = promo.Code,
                ["name"] = promo.Name,
                ["label"] = promo.Name,
                ["typeId"] = promo.TypeId,
                ["price"] = J.Money(price),
                ["percentage"] = percentText,
                ["isApplicable"] = applicable,
                ["qtyRangeFrom"] = promo.QtyFrom,
                ["qtyRangeTo"] = promo.QtyTo,
                ["qtyFrom"] = promo.QtyFrom,
                ["qtyTo"] = promo.QtyTo,
                ["message"] = message,
                ["itemId"] = p.Id,
                ["validDateFrom"] = promo.ValidFrom == default ? DateTime.Today : promo.ValidFrom,
                ["validDateTo"] = promo.ValidTo == default ? DateTime.MaxValue.Date : promo.ValidTo,
                ["validTimeFrom"] = DateTime.Today,
                ["validTimeTo"] = DateTime.Today.AddDays(1).AddSeconds(-1),
                ["days"] = promo.Days ?? "All"
            };
        }

        // ---------- products ----------

        private static Dictionary<string, object> ProductBase(Call c, Product p, Outlet outlet, int total)
        {
            var department = c.Catalog.Category(p.DepartmentId);
            var sub = c.Catalog.Category(p.SubDepartmentId);
            return new Dictionary<string, object>
            {
                ["id"] = p.Id,
                ["itemCode"] = p.ItemCode,
                ["name"] = p.Name,
                ["description"] = p.Description,
                ["pricePerUnit"] = p.Price,
                ["unitMeasure"] = p.UnitMeasure,
                ["baseQty"] = p.BaseQty,
                ["baseQtyForDisplay"] = p.BaseQtyForDisplay ?? (p.UnitMeasure == "NO" ? "1 Item" : p.BaseQty.ToString(CultureInfo.InvariantCulture) + p.UnitMeasure),
                ["maxPerOrder"] = p.MaxPerOrder,
                ["minPerOrder"] = p.MinPerOrder,
                ["slab"] = p.Slab,
                ["availableStock"] = outlet == null ? 0 : c.State.StockAt(p, outlet),
                ["totalItemCount"] = total,
                ["isLiquorAvailable"] = p.IsLiquor,
                ["liquorType"] = p.LiquorType,
                ["itmUnit"] = p.ItmUnit,
                ["departmentId"] = p.DepartmentId,
                ["departmentName"] = department?.Name,
                ["subDepartmentId"] = p.SubDepartmentId,
                ["subDepartmentName"] = sub?.Name,
                ["brandId"] = p.BrandId,
                ["brandName"] = c.Catalog.BrandName(p.BrandId),
                ["currency"] = c.Catalog.CurrencySymbol
            };
        }

        /// <summary>A search result: "image" is the picture list, promotions an empty list when none.</summary>
        public static Dictionary<string, object> SearchItem(Call c, Product p, Outlet outlet, int total)
        {
            var item = ProductBase(c, p, outlet, total);
            item["thumbnail"] = c.Img(p.Images.FirstOrDefault());
            item["image"] = p.Images.Select(c.Img).ToList();
            item["promotions"] = p.Promotion == null ? new List<object>() : new List<object> { PromotionOut(c, p) };
            return item;
        }

        /// <summary>A campaign or brand page product: "image" is one picture, promotions null when none.</summary>
        public static Dictionary<string, object> PageItem(Call c, Product p, Outlet outlet, int total, int order)
        {
            var item = ProductBase(c, p, outlet, total);
            item["image"] = c.Img(p.Images.FirstOrDefault());
            item["itemDisplayOrder"] = order;
            if (p.Promotion != null)
            {
                var promo = PromotionOut(c, p);
                item["promotions"] = new List<object> { promo };
                foreach (var key in new[] { "promotionLable", "discountType", "promotionPrice", "savePrice", "promotionPercentage", "isPromotionApplicable", "promotionId", "promotionCode", "promotionName", "promotionMessage", "promotionTypeId" })
                {
                    item[key] = promo[key];
                }
            }
            else
            {
                item["promotions"] = null;
            }
            return item;
        }

        public static bool InCategory(Call c, Product p, string categoryId)
        {
            return c.Catalog.IsUnder(p.SubDepartmentId, categoryId) || c.Catalog.IsUnder(p.DepartmentId, categoryId);
        }

        /// <summary>Quantities sold per product, from the orders placed so far.</summary>
        private static Dictionary<string, double> Sold(Call c)
        {
            return c.State.Orders.Values.SelectMany(o => o.Lines).GroupBy(l => l.ProductId).ToDictionary(g => g.Key, g => g.Sum(l => l.Qty));
        }

        private static IEnumerable<Product> Sorted(Call c, IEnumerable<Product> products, string sortBy)
        {
            switch ((sortBy ?? string.Empty).ToLowerInvariant())
            {
                case "price_asc":
                    return products.OrderBy(EffectivePrice).ThenBy(p => p.Name);
                case "price_desc":
                    return products.OrderByDescending(EffectivePrice).ThenBy(p => p.Name);
                case "name_asc":
                    return products.OrderBy(p => p.Name);
                case "name_desc":
                    return products.OrderByDescending(p => p.Name);
                case "bestselling":
                case "popularity":
                    var sold = Sold(c);
                    return products.OrderByDescending(p => sold.TryGetValue(p.Id, out var q) ? q : 0).ThenBy(p => p.Name);
                default:
                    return products;
            }
        }

        /// <summary>Applies the app's itemFilterTypes: Price (min, max, department, sub department), Sort, Brand, Promotion.</summary>
        private static IEnumerable<Product> Filtered(Call c, IEnumerable<Product> products, JsonArray filters)
        {
            foreach (var f in filters)
            {
                var type = J.Key(J.Str(f, "filterType"));
                var a1 = J.Str(f, "attribute1");
                var a3 = J.Str(f, "attribute3");
                var a4 = J.Str(f, "attribute4");
                if (type == "price")
                {
                    var min = J.Num(f, "attribute1", 0);
                    var max = J.Num(f, "attribute2", double.MaxValue);
                    if (max <= 0)
                    {
                        max = double.MaxValue;
                    }
                    products = products.Where(p => EffectivePrice(p) >= min && EffectivePrice(p) <= max);
                    if (!J.Empty(a3))
                    {
                        products = products.Where(p => InCategory(c, p, a3));
                    }
                    if (!J.Empty(a4))
                    {
                        products = products.Where(p => InCategory(c, p, a4));
                    }
                }
                else if (type == "sort" || type == "sortby")
                {
                    products = Sorted(c, products.ToList(), a1);
                }
                else if (type == "brand" && !J.Empty(a1))
                {
                    products = products.Where(p => p.BrandId == a1);
                }
                else if (type == "promotion" || type == "promotions")
                {
                    products = products.Where(p => PromoApplies(p.Promotion, DateTime.Now));
                }
                else if ((type == "category" || type == "department") && !J.Empty(a1))
                {
                    products = products.Where(p => InCategory(c, p, a1));
                }
            }
            return products;
        }

        private static object Search(Call c)
        {
            var prm = J.Get(c.Body, "parameters") ?? c.Body;
            var (outlet, error) = ResolveOutlet(c, J.Str(prm, "storeId"), J.Str(prm, "deliveryAddressId"));
            if (error != null)
            {
                return Fail("E0025", error);
            }
            IEnumerable<Product> products = c.Catalog.Products.Where(p => p.IsActive);
            if (!J.Bool(prm, "isAgeVerified"))
            {
                products = products.Where(p => !p.IsLiquor);
            }
            var ids = J.StrList(prm, "itemIds");
            if (ids.Count > 0)
            {
                var allowed = products.ToList();
                products = ids.Select(id => c.Catalog.Product(id)).Where(p => p != null && allowed.Contains(p)).Distinct();
            }
            var categoryId = J.Str(prm, "categoryId");
            if (!J.Empty(categoryId))
            {
                products = products.Where(p => InCategory(c, p, categoryId));
            }
            var text = J.Str(prm, "freeText")?.Trim();
            if (!J.Empty(text))
            {
                var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string Haystack(Product p) => string.Join(" ", p.Name, p.Description, p.ItemCode, c.Catalog.BrandName(p.BrandId),
                    c.Catalog.Category(p.DepartmentId)?.Name, c.Catalog.Category(p.SubDepartmentId)?.Name);
                products = products.Where(p => words.All(w => Haystack(p).Contains(w, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(p => p.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase) ? 0 : p.Name.Contains(text, StringComparison.OrdinalIgnoreCase) ? 1 : 2);
            }
            products = Filtered(c, products, J.Arr(prm, "itemFilterTypes"));
            var all = products.ToList();
            var pageSize = (int)J.Num(prm, "pageSize", 20);
            pageSize = pageSize <= 0 ? 20 : pageSize;
            var pageNo = Math.Max(0, (int)J.Num(prm, "pageNo", 0));
            var page = all.Skip(pageNo * pageSize).Take(pageSize).Select(p => SearchItem(c, p, outlet, all.Count)).ToList();
            return Ok(page, ("validTill", DateTime.UtcNow.AddHours(1).ToString("s")));
        }

        private static object HomePage(Call c)
        {
            var prm = J.Get(c.Body, "parameters") ?? c.Body;
            var (outlet, error) = ResolveOutlet(c, J.Str(prm, "storeId"), J.Str(prm, "deliveryAddressId"));
            if (error != null)
            {
                return Fail("E0025", error);
            }
            var ageVerified = J.Bool(prm, "isAgeVerified");
            var products = c.Catalog.Products.Where(p => p.IsActive && (ageVerified || !p.IsLiquor)).ToList();
            var promoted = products.Where(p => PromoApplies(p.Promotion, DateTime.Now)).ToList();
            var best = Sorted(c, products, "bestselling").Take(10).ToList();
            var banners = c.Catalog.Campaigns.SelectMany(x => J.Arr(x, "campaignBannerList")).Select(b => BannerOut(c, b)).ToList();
            return Ok(new Dictionary<string, object>
            {
                ["mainCategories"] = c.Catalog.Categories.Where(x => x.IsActive && J.Empty(x.ParentId) && (ageVerified || !x.IsLiquor)).OrderBy(x => x.Order).Select(x => SharedRoutes.CategoryOut(c, x)).ToList(),
                ["featuredItems"] = promoted.Select((p, i) => PageItem(c, p, outlet, promoted.Count, i + 1)).ToList(),
                ["bestSellers"] = best.Select((p, i) => PageItem(c, p, outlet, best.Count, i + 1)).ToList(),
                ["banners"] = banners,
                ["outlet"] = outlet == null ? null : new Dictionary<string, object> { ["id"] = outlet.Id, ["code"] = outlet.Code, ["name"] = outlet.Name }
            });
        }

        private static JsonNode BannerOut(Call c, JsonNode banner)
        {
            var b = banner.DeepClone();
            foreach (var key in new[] { "webImageURL", "mobileImageURL", "mobileAppImageURL", "imageURL" })
            {
                if (b is JsonObject o && o.ContainsKey(key))
                {
                    o[key] = c.Img(J.Str(o, key));
                }
            }
            return b;
        }

        private static JsonNode FindCampaign(Call c, string type)
        {
            return c.Catalog.Campaigns.FirstOrDefault(x => J.Key(J.Str(x, "type")) == J.Key(type) || J.Str(x, "campaign.camapignID") == type);
        }

        /// <summary>Products of a campaign: those in its groups, or of its brands.</summary>
        private static IEnumerable<Product> CampaignProducts(Call c, JsonNode campaign)
        {
            var groups = J.Arr(campaign, "campaignGroupList").Select(g => J.Str(g, "campaignGroupID")).ToList();
            var brands = J.StrList(campaign, "brandIds");
            return c.Catalog.Products.Where(p => p.IsActive && (p.CampaignGroups.Any(groups.Contains) || brands.Contains(p.BrandId)));
        }

        private static object CustomPage(Call c)
        {
            var type = J.Str(c.Body, "type");
            var campaign = FindCampaign(c, type);
            if (campaign == null)
            {
                return Fail("E0026", $"There is no page '{type}'.");
            }
            var prm = J.Get(c.Body, "parameters") ?? new JsonObject();
            var (outlet, error) = ResolveOutlet(c, J.Str(prm, "storeId"), J.Str(prm, "deliveryAddressId"));
            if (error != null)
            {
                return Fail("E0025", error);
            }
            var products = CampaignProducts(c, campaign);
            if (!J.Bool(prm, "isAgeVerified"))
            {
                products = products.Where(p => !p.IsLiquor);
            }
            var ids = J.StrList(prm, "itemIds").Concat(J.StrList(prm, "itemCodes")).ToList();
            if (ids.Count > 0)
            {
                products = products.Where(p => ids.Contains(p.Id) || ids.Contains(p.ItemCode));
            }
            if (J.Bool(prm, "isPromotionsOnly"))
            {
                products = products.Where(p => PromoApplies(p.Promotion, DateTime.Now));
            }
            var promotionType = J.Str(prm, "promotionTypeId");
            if (!J.Empty(promotionType))
            {
                products = products.Where(p => p.Promotion?.TypeId == promotionType);
            }
            var categoryId = J.Str(prm, "categoryId");
            if (!J.Empty(categoryId))
            {
                products = products.Where(p => InCategory(c, p, categoryId));
            }
            var text = J.Str(prm, "freeText");
            if (!J.Empty(text))
            {
                products = products.Where(p => p.Name.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase));
            }
            var featured = Filtered(c, products, J.Arr(prm, "itemFilterTypes")).ToList();
            var pageSize = (int)J.Num(prm, "pageSize", 20);
            pageSize = pageSize <= 0 ? 20 : pageSize;
            var pageNo = Math.Max(0, (int)J.Num(prm, "pageNo", 0));
            var best = Sorted(c, CampaignProducts(c, campaign).ToList(), "bestselling").Take(10).ToList();
            var brandIds = CampaignProducts(c, campaign).Select(p => p.BrandId).Concat(J.StrList(campaign, "brandIds")).Distinct().ToList();
            var model = new Dictionary<string, object>
            {
                ["campaign"] = J.Get(campaign, "campaign")?.DeepClone(),
                ["campaignBannerList"] = J.Arr(campaign, "campaignBannerList").Select(b => BannerOut(c, b)).ToList(),
                ["campaignGroupList"] = J.Arr(campaign, "campaignGroupList").Select(g => BannerOut(c, g)).ToList(),
                ["brandList"] = c.Catalog.Brands.Where(b => brandIds.Contains(J.Str(b, "brandID"))).Select(b => BannerOut(c, b)).ToList(),
                ["featuredProductsList"] = featured.Skip(pageNo * pageSize).Take(pageSize).Select((p, i) => PageItem(c, p, outlet, featured.Count, pageNo * pageSize + i + 1)).ToList(),
                ["bestSellersList"] = best.Select((p, i) => PageItem(c, p, outlet, best.Count, i + 1)).ToList()
            };
            return Ok(model, ("validTill", DateTime.UtcNow.AddHours(1).ToString("s")));
        }

        /// <summary>A brand's or campaign group's products, sorted (sortBy) and cut to fromCount/toCount.</summary>
        private static object CustomPageDetails(Call c)
        {
            var prm = J.Get(c.Body, "parameters") ?? new JsonObject();
            var (outlet, error) = ResolveOutlet(c, J.Str(prm, "storeId"), J.Str(prm, "deliveryAddressId"));
            if (error != null)
            {
                return Fail("E0025", error);
            }
            var brandId = J.Str(prm, "brandId");
            var groupId = J.Str(prm, "campaignGroupID");
            IEnumerable<Product> products;
            if (!J.Empty(brandId))
            {
                if (!c.Catalog.Brands.Any(b => J.Str(b, "brandID") == brandId))
                {
                    return Fail("E0027", "Unknown brand.");
                }
                products = c.Catalog.Products.Where(p => p.IsActive && p.BrandId == brandId);
            }
            else if (!J.Empty(groupId))
            {
                products = c.Catalog.Products.Where(p => p.IsActive && p.CampaignGroups.Contains(groupId));
            }
            else
            {
                var campaign = FindCampaign(c, J.Str(c.Body, "type"));
                if (campaign == null)
                {
                    return Fail("E0026", "Please choose a brand or a group.");
                }
                products = CampaignProducts(c, campaign);
            }
            var all = Sorted(c, products.Where(p => !p.IsLiquor || J.Bool(prm, "isAgeVerified")).ToList(), J.Str(prm, "sortBy")).ToList();
            var from = Math.Max(0, (int)J.Num(prm, "fromCount", 0));
            var count = (int)J.Num(prm, "toCount", 20);
            count = count <= 0 ? 20 : count;
            var list = all.Skip(from).Take(count).Select((p, i) => PageItem(c, p, outlet, all.Count, from + i + 1)).ToList();
            return Ok(new Dictionary<string, object> { ["itemDetailsList"] = list }, ("validTill", DateTime.UtcNow.AddHours(1).ToString("s")));
        }
    }
}
