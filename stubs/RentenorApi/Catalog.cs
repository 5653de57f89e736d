// Stand-in for the shop's back end (Rentenor API): the catalogue read from catalog.json
// (categories, products with prices and stock, brands, campaigns, outlets with coordinates,
// delivery slots, billers, reference data and client settings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RentenorApi
{
    public class Category
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public int Order { get; set; }
        public bool IsActive { get; set; } = true;
        public string CategoryCode { get; set; }
        public bool IsLiquor { get; set; }
    }

    public class PromotionDef
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string TypeId { get; set; }
        public string DiscountType { get; set; }
        public double Value { get; set; }
        public double QtyFrom { get; set; }
        public double QtyTo { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public string Days { get; set; }
    }

    public class Product
    {
        public string Id { get; set; }
        public string ItemCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DepartmentId { get; set; }
        public string SubDepartmentId { get; set; }
        public string BrandId { get; set; }
        public double Price { get; set; }
        public string UnitMeasure { get; set; } = "NO";
        public double BaseQty { get; set; } = 1;
        public string BaseQtyForDisplay { get; set; }
        /// <summary>
        /// The app counts an item in its measure (kg, g, l, ml; pieces for NO): the first tap buys
        /// the minimum, each further tap one slab, and a line costs qty / BaseQty x Price. Unless
        /// the data says otherwise, a tap buys one base quantity (a 450 g loaf, a 200 g block).
        /// </summary>
        public double MinPerOrder { get => minPerOrder ?? BaseQty; set => minPerOrder = value; }
        public double MaxPerOrder { get; set; } = 10;
        public double Slab { get => slab ?? BaseQty; set => slab = value; }
        private double? minPerOrder;
        private double? slab;
        public double ItmUnit { get; set; } = 1;
        public bool IsLiquor { get; set; }
        public string LiquorType { get; set; }
        public List<string> Images { get; set; } = new List<string>();
        public Dictionary<string, double> Stock { get; set; } = new Dictionary<string, double>();
        public double DefaultStock { get; set; }
        public List<string> CampaignGroups { get; set; } = new List<string>();
        public List<string> Holidays { get; set; } = new List<string>();
        public PromotionDef Promotion { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class Outlet
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string CityId { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class Place
    {
        public string LocationId { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Slot
    {
        public string From { get; set; }
        public string To { get; set; }
    }

    public class UtilityMode
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public string CategoryId { get; set; }
        public double CardCommissionPercent { get; set; }
        public double ServiceCommission { get; set; }
        /// <summary>The donation card: paid as a bill whose account number is the value of one card.</summary>
        public bool IsDonationCard { get; set; }
        public double DonationValue { get; set; }
    }

    public class UtilityModeDetail
    {
        public int Id { get; set; }
        public int PaymentModeId { get; set; }
        public string Name { get; set; }
        public string DisplayMessage { get; set; }
        public bool IsRegexEnabled { get; set; }
        public string RegexPattern { get; set; }
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
        /// <summary>The biller's accounts when it lists them: any other account is unknown to it.</summary>
        public List<string> Accounts { get; set; }
    }

    public class Settings
    {
        public int OtpLength { get; set; } = 4;
        public int NexusOtpLength { get; set; } = 6;
        public int OtpMinutes { get; set; } = 5;
        public int OtpMaxAttempts { get; set; } = 3;
        public int OtpMaxRequestsPerHour { get; set; } = 5;
        public int AccessTokenMinutes { get; set; } = 60;
        public int RefreshTokenDays { get; set; } = 30;
        public int LiquorMinAge { get; set; } = 21;
        public string LiquorHours { get; set; } = "08:00-22:00";
        public double DeliveryCharge { get; set; } = 250;
        public double FreeDeliveryAbove { get; set; } = 5000;
        public double AmountPerPoint { get; set; } = 100;
        public double PointValue { get; set; } = 1;
        public double WelcomePoints { get; set; }
        public double PremiumCustomerSpend { get; set; } = 50000;
        public double LowStockLevel { get; set; } = 5;
        public int OrderDays { get; set; } = 7;
        public int SlotCutoffMinutes { get; set; } = 60;
        public double MaxOutletDistanceKm { get; set; } = 25;
        public int MaxSimilarProducts { get; set; } = 3;
        public string NexusProductId { get; set; }
    }

    public class Catalog
    {
        public Settings Settings { get; private set; } = new Settings();
        public JsonObject Currency { get; private set; }
        public JsonArray ClientSettings { get; private set; }
        public JsonObject ReferenceData { get; private set; }
        public List<Category> Categories { get; private set; }
        public JsonArray Brands { get; private set; }
        public List<Product> Products { get; private set; }
        public List<Outlet> Outlets { get; private set; }
        public List<Place> Locations { get; private set; }
        public List<Slot> DeliverySlots { get; private set; }
        public List<Slot> PickupSlots { get; private set; }
        public JsonArray Campaigns { get; private set; }
        public JsonArray PaymentCategories { get; private set; }
        public List<UtilityMode> PaymentModes { get; private set; }
        public List<UtilityModeDetail> PaymentModeDetails { get; private set; }
        public JsonArray CrmCustomers { get; private set; }
        public JsonArray Notifications { get; private set; }

        public string CurrencySymbol => J.Str(Currency, "displayValue", "Rs");

        /// <summary>
        /// Reads catalog.json from the folder (the output folder when null). The file counts stock
        /// and the order limit in base quantities (loaves, blocks, bottles); they are turned into
        /// the item's measure here, as the app compares them with what the taps buy.
        /// </summary>
        public static Catalog Load(string folder)
        {
            folder ??= AppContext.BaseDirectory;
            var path = Path.Combine(folder, "catalog.json");
            var root = J.Parse(File.ReadAllText(path)).AsObject();
            T Typed<T>(string name) where T : new()
            {
                var node = J.Get(root, name);
                return node == null ? new T() : node.Deserialize<T>(J.ReadOptions);
            }
            var catalog = new Catalog
            {
                Settings = Typed<Settings>("settings"),
                Currency = J.Get(root, "currency") as JsonObject ?? new JsonObject(),
                ClientSettings = J.Arr(root, "clientSettings"),
                ReferenceData = J.Get(root, "referenceData") as JsonObject ?? new JsonObject(),
                Categories = Typed<List<Category>>("categories"),
                Brands = J.Arr(root, "brands"),
                Products = Typed<List<Product>>("products"),
                Outlets = Typed<List<Outlet>>("outlets"),
                Locations = Typed<List<Place>>("locations"),
                DeliverySlots = Typed<List<Slot>>("slots.delivery"),
                PickupSlots = Typed<List<Slot>>("slots.pickup"),
                Campaigns = J.Arr(root, "campaigns"),
                PaymentCategories = J.Arr(root, "utility.paymentCategories"),
                PaymentModes = Typed<List<UtilityMode>>("utility.paymentModes"),
                PaymentModeDetails = Typed<List<UtilityModeDetail>>("utility.paymentModeDetails"),
                CrmCustomers = J.Arr(root, "crmCustomers"),
                Notifications = J.Arr(root, "notifications")
            };
            foreach (var p in catalog.Products)
            {
                p.MaxPerOrder *= p.BaseQty;
                p.DefaultStock *= p.BaseQty;
                foreach (var outlet in p.Stock.Keys.ToList())
                {
                    p.Stock[outlet] *= p.BaseQty;
                }
            }
            return catalog;
        }

        public Product Product(string idOrCode)
        {
            return Products.FirstOrDefault(p => p.Id == idOrCode || p.ItemCode == idOrCode);
        }

        public Category Category(string id)
        {
            return Categories.FirstOrDefault(c => c.Id == id);
        }

        public Outlet Outlet(string idOrCode)
        {
            return Outlets.FirstOrDefault(o => o.IsActive && (o.Id == idOrCode || o.Code == idOrCode));
        }

        public string BrandName(string brandId)
        {
            return Brands.Select(b => b as JsonObject).Where(b => J.Str(b, "brandID") == brandId).Select(b => J.Str(b, "brandName")).FirstOrDefault();
        }

        /// <summary>
        /// The list of one reference data type, found by a loose name match that also ignores
        /// plural s's (the app asks for "PhoneCode", "DeliveryOption", "RefundOptionNew").
        /// </summary>
        public JsonArray Reference(string type)
        {
            var key = J.Key(type).Replace("s", string.Empty);
            foreach (var pair in ReferenceData)
            {
                if (J.Key(pair.Key).Replace("s", string.Empty) == key)
                {
                    return pair.Value as JsonArray ?? new JsonArray();
                }
            }
            return null;
        }

        public string ClientSetting(string type)
        {
            return ClientSettings.Where(s => J.Str(s, "type") == type).Select(s => J.Str(s, "value")).FirstOrDefault();
        }

        /// <summary>Great-circle distance in kilometres.</summary>
        public static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
        {
            double Rad(double d) => d * Math.PI / 180;
            var dLat = Rad(lat2 - lat1);
            var dLon = Rad(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>Active outlets ordered by distance from a point, with their distance.</summary>
        public List<(Outlet Outlet, double Km)> OutletsNear(double lat, double lon)
        {
            return Outlets.Where(o => o.IsActive)
                .Select(o => (o, DistanceKm(lat, lon, o.Latitude, o.Longitude)))
                .OrderBy(x => x.Item2)
                .ToList();
        }

        /// <summary>Whether a category is the given one or lies below it.</summary>
        public bool IsUnder(string categoryId, string ancestorId)
        {
            var guard = 0;
            while (!string.IsNullOrEmpty(categoryId) && guard++ < 20)
            {
                if (categoryId == ancestorId)
                {
                    return true;
                }
                categoryId = Category(categoryId)?.ParentId;
            }
            return false;
        }
    }
}
