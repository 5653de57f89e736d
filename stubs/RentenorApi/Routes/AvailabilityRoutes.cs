// Stand-in for the shop's back end (Rentenor API): availability-checker routes (categories,
// product search, outlets near a point or place, stock per outlet with substitutes).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using static RentenorApi.RentenorServer;

namespace RentenorApi
{
    public static class AvailabilityRoutes
    {
        public static void Map(WebApplication app)
        {
            Post(app, "availability-checker-service/homepage", true, Categories);
            Post(app, "availability-checker-service/search", true, Search);
            Post(app, "availability-checker-service/outlet", true, Outlets);
            Post(app, "availability-checker-service/availability", true, Availability);
        }

        private static int SettingInt(Call c, string type, int fallback)
        {
            return int.TryParse(c.Catalog.ClientSetting(type), out var n) && n > 0 ? n : fallback;
        }

        /// <summary>Departments that have products, with how many.</summary>
        private static object Categories(Call c)
        {
            var ageVerified = J.Bool(J.Param(c.Body, "isAgeVerified"));
            var result = c.Catalog.Categories.Where(x => x.IsActive && J.Empty(x.ParentId) && (ageVerified || !x.IsLiquor))
                .OrderBy(x => x.Order)
                .Select(x =>
                {
                    var item = SharedRoutes.CategoryOut(c, x);
                    item["productCount"] = c.Catalog.Products.Count(p => p.IsActive && CatalogueRoutes.InCategory(c, p, x.Id));
                    return item;
                })
                .Where(x => (int)x["productCount"] > 0)
                .ToList();
            return Ok(result);
        }

        private static object Search(Call c)
        {
            var categoryId = c.P("categoryId");
            var text = (c.P("freeText") ?? c.P("searchText"))?.Trim();
            var ageVerified = J.Bool(J.Param(c.Body, "isAgeVerified"));
            var all = c.Catalog.Products.Where(p => p.IsActive && (ageVerified || !p.IsLiquor))
                .Where(p => J.Empty(categoryId) || CatalogueRoutes.InCategory(c, p, categoryId))
                .Where(p => J.Empty(text) || p.Name.Contains(text, StringComparison.OrdinalIgnoreCase) || (p.Description ?? string.Empty).Contains(text, StringComparison.OrdinalIgnoreCase))
                .OrderBy(p => p.Name)
                .ToList();
            var pageSize = (int)J.PNum(c.Body, "pageSize", 20);
            pageSize = pageSize <= 0 ? 20 : pageSize;
            var pageNo = Math.Max(0, (int)J.PNum(c.Body, "pageNo", 0));
            return Ok(all.Skip(pageNo * pageSize).Take(pageSize).Select(p => new Dictionary<string, object>
            {
                ["id"] = p.Id,
                ["itemCode"] = p.ItemCode,
                ["name"] = p.Name,
                ["description"] = p.Description,
                ["imageUrl"] = c.Img(p.Images.FirstOrDefault()),
                ["thumbnail"] = c.Img(p.Images.FirstOrDefault()),
                ["pricePerUnit"] = p.Price,
                ["unitMeasure"] = p.UnitMeasure,
                ["baseQty"] = p.BaseQty,
                ["currency"] = c.Catalog.CurrencySymbol,
                ["departmentId"] = p.DepartmentId,
                ["subDepartmentId"] = p.SubDepartmentId,
                ["totalItemCount"] = all.Count
            }).ToList());
        }

        /// <summary>Outlets within the checker's distance of a GPS point or a place (locationId), nearest first.</summary>
        private static object Outlets(Call c)
        {
            var lat = J.PNum(c.Body, "latitude", double.NaN);
            var lon = J.PNum(c.Body, "longitude", double.NaN);
            var locationId = c.P("locationId");
            if (double.IsNaN(lat) || double.IsNaN(lon))
            {
                var place = c.Catalog.Locations.FirstOrDefault(l => l.LocationId == locationId);
                var outlet = c.Catalog.Outlet(locationId);
                if (place == null && outlet == null)
                {
                    return Fail("E0140", "Please choose a place or allow location access.");
                }
                lat = place?.Latitude ?? outlet.Latitude;
                lon = place?.Longitude ?? outlet.Longitude;
            }
            var max = double.TryParse(c.Catalog.ClientSetting("AvailabilityCheckerOutletMaxDistance"), out var km) && km > 0 ? km : c.Settings.MaxOutletDistanceKm;
            var near = c.Catalog.OutletsNear(lat, lon).Where(x => x.Km <= max)
                .Select(x => new Dictionary<string, object>
                {
                    ["id"] = x.Outlet.Code,
                    ["name"] = x.Outlet.Name,
                    ["address"] = x.Outlet.Address,
                    ["distanceKm"] = Math.Round(x.Km, 2),
                    ["latitude"] = x.Outlet.Latitude,
                    ["longitude"] = x.Outlet.Longitude
                }).ToList();
            return Ok(near, ("additionalInfo", $"{near.Count} stores within {max} km"));
        }

        private static Dictionary<string, object> StockItem(Call c, Product p, Outlet outlet, bool withSimilar)
        {
            var stock = c.State.StockAt(p, outlet);
            var (statusId, status) = stock <= 0 ? (3, "Out of stock") : stock / p.BaseQty <= c.Settings.LowStockLevel ? (2, "Limited stock") : (1, "In stock");
            var item = new Dictionary<string, object>
            {
                ["id"] = p.Id,
                ["name"] = p.Name,
                ["statusId"] = statusId,
                ["status"] = status,
                ["isOnlineStockAvailable"] = stock > 0,
                ["currency"] = c.Catalog.CurrencySymbol,
                ["pricePerUnit"] = p.Price,
                ["baseUnit"] = p.UnitMeasure,
                ["baseQuantity"] = p.BaseQty,
                ["promotions"] = CatalogueRoutes.PromoApplies(p.Promotion, DateTime.Now)
                    ? new List<object> { new Dictionary<string, object> { ["name"] = p.Promotion.Name, ["price"] = CatalogueRoutes.PromoPrice(p), ["savePrice"] = Math.Round(p.Price - CatalogueRoutes.PromoPrice(p), 2) } }
                    : new List<object>()
            };
            if (withSimilar)
            {
                item["similarProducts"] = statusId == 1 ? new List<object>() : c.Catalog.Products
                    .Where(s => s.IsActive && s.Id != p.Id && s.SubDepartmentId == p.SubDepartmentId && s.IsLiquor == p.IsLiquor && c.State.StockAt(s, outlet) > 0)
                    .OrderByDescending(s => c.State.StockAt(s, outlet))
                    .Take(c.Settings.MaxSimilarProducts)
                    .Select(s => (object)StockItem(c, s, outlet, false))
                    .ToList();
            }
            return item;
        }

        /// <summary>Stock of each asked item at each asked outlet, with in-stock substitutes for the rest.</summary>
        private static object Availability(Call c)
        {
            var storeIds = J.StrList(J.Param(c.Body, "storeIds"));
            var itemIds = J.StrList(J.Param(c.Body, "itemIds"));
            if (storeIds.Count == 0 || itemIds.Count == 0)
            {
                return Fail("E0141", "Please choose at least one store and one item.");
            }
            if (storeIds.Count > SettingInt(c, "AvailabilityCheckerMaxOutletCount", 5) || itemIds.Count > SettingInt(c, "AvailabilityCheckerMaxItemCount", 20))
            {
                return Fail("E0142", "Too many stores or items for one check.");
            }
            var outlets = storeIds.Select(id => c.Catalog.Outlet(id)).ToList();
            var products = itemIds.Select(id => c.Catalog.Product(id)).ToList();
            if (outlets.Any(o => o == null) || products.Any(p => p == null || !p.IsActive))
            {
                return Fail("E0143", "Unknown store or item.");
            }
            return Ok(outlets.Select(o => new Dictionary<string, object>
            {
                ["storeId"] = o.Code,
                ["storeName"] = o.Name,
                ["items"] = products.Select(p => StockItem(c, p, o, true)).ToList()
            }).ToList());
        }
    }
}
