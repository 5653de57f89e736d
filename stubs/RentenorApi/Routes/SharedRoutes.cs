// Stand-in for the shop's back end (Rentenor API): shared-service routes for reference data
// (lists, product categories, search strings, delivery and pickup slots), client settings,
// location autocomplete and notifications.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using static RentenorApi.RentenorServer;

namespace RentenorApi
{
    public static class SharedRoutes
    {
        public static void Map(WebApplication app)
        {
            Post(app, "shared-service/getreferencedata", true, ReferenceData);
            Post(app, "shared-service/getreferencedataopen", false, ReferenceData);
            // One route for the signed-in call and the version check made before sign-in.
            Post(app, "shared-service/clientsettings", false, ClientSettings);
            Post(app, "shared-service/autocomplete", true, Autocomplete);
            Post(app, "shared-service/GetNotification", true, Notifications);
        }

        private static object ReferenceData(Call c)
        {
            var type = J.Str(c.Body, "type");
            var key = J.Key(type);
            var parentId = J.Str(c.Body, "parentId");
            if (key == "searchstring" || key == "searchstrings")
            {
                var strings = c.Catalog.Products.Where(p => p.IsActive)
                    .Select(p => new Dictionary<string, object> { ["itemName"] = p.Name, ["itemCode"] = p.ItemCode ?? p.Id }).ToList();
                return Ok(strings, ("validTill", DateTime.UtcNow.AddDays(1)));
            }
            if (key.Contains("slot"))
            {
                return Slots(c, key);
            }
            if (key == "outlets" || key == "outlet" || key == "stores" || key == "store" || key == "pickupstores")
            {
                var outlets = c.Catalog.Outlets.Where(o => o.IsActive && (J.Empty(parentId) || o.CityId == parentId))
                    .Select((o, i) => new Dictionary<string, object>
                    {
                        ["id"] = o.Id,
                        ["name"] = o.Name,
                        ["description"] = o.Address,
                        ["categoryCode"] = o.Code,
                        ["parentId"] = o.CityId,
                        ["latitude"] = o.Latitude,
                        ["longitude"] = o.Longitude,
                        ["order"] = i + 1,
                        ["isActive"] = true
                    }).ToList();
                return Ok(outlets, ("validTill", DateTime.UtcNow.AddDays(1)));
            }
            var list = c.Catalog.Reference(type);
            if (list == null && (key.Contains("category") || J.Get(c.Body, "IsAgeVerified") != null))
            {
                return Categories(c, parentId);
            }
            if (list == null)
            {
                return Fail("E0020", $"Unknown reference data type '{type}'.");
            }
            var activeOnly = J.Bool(c.Body, "isActive");
            var items = list.Where(x => J.Empty(parentId) || J.Str(x, "parentId") == parentId)
                .Where(x => !activeOnly || J.Bool(x, "isActive", true))
                .OrderBy(x => J.Num(x, "order", J.Num(x, "displayOrder")))
                .Select(x => Images(c, x.DeepClone()))
                .ToList();
            return Ok(items, ("validTill", DateTime.UtcNow.AddDays(1)));
        }

        private static JsonNode Images(Call c, JsonNode item)
        {
            foreach (var name in new[] { "imageUrl", "thumbnail" })
            {
                if (item is JsonObject o && o.ContainsKey(name))
                {
                    o[name] = c.Img(J.Str(o, name));
                }
            }
            return item;
        }

        /// <summary>
        /// Children of parentId (the departments when empty). isComplete says the children have
        /// no children of their own; liquor categories need IsAgeVerified.
        /// </summary>
        private static object Categories(Call c, string parentId)
        {
            if (!J.Empty(parentId) && c.Catalog.Category(parentId) == null)
            {
                return Fail("E0021", "Unknown category.");
            }
            var ageVerified = J.Bool(c.Body, "IsAgeVerified");
            var children = c.Catalog.Categories
                .Where(x => x.IsActive && (J.Empty(parentId) ? J.Empty(x.ParentId) : x.ParentId == parentId))
                .Where(x => ageVerified || !x.IsLiquor)
                .OrderBy(x => x.Order)
                .ToList();
            var complete = children.All(x => !c.Catalog.Categories.Any(y => y.IsActive && y.ParentId == x.Id));
            return new Dictionary<string, object>
            {
                ["isSuccess"] = true,
                ["result"] = new Dictionary<string, object>
                {
                    ["referenceDataResponse"] = children.Select(x => CategoryOut(c, x)).ToList(),
                    ["isComplete"] = complete
                },
                ["validTill"] = DateTime.UtcNow.AddDays(1),
                ["error"] = null
            };
        }

        public static Dictionary<string, object> CategoryOut(Call c, Category x)
        {
            return new Dictionary<string, object>
            {
                ["id"] = x.Id,
                ["name"] = x.Name,
                ["description"] = x.Description,
                ["imageUrl"] = c.Img(x.ImageUrl),
                ["thumbnail"] = c.Img(x.ImageUrl),
                ["order"] = x.Order,
                ["min"] = 0,
                ["max"] = 0,
                ["isActive"] = x.IsActive,
                ["categoryCode"] = x.CategoryCode
            };
        }

        /// <summary>
        /// Slots from the given date (today when absent) over the order window, leaving out those
        /// that start within the cut-off. Delivery slots come in the task-shaped wrapper the app
        /// reads (result.result); pickup slots as a flat list with "from - to" text.
        /// </summary>
        private static object Slots(Call c, string key)
        {
            var storeId = J.Str(c.Body, "storeId");
            // Plain "TimeSlot" (the app's checkout pages): one day's slots, pickup when a store is given.
            var oneDay = key == "timeslot";
            var pickup = key.Contains("pickup") || (oneDay && !J.Empty(storeId));
            if (pickup && !J.Empty(storeId) && c.Catalog.Outlet(storeId) == null)
            {
                return Fail("E0022", "Unknown pickup store.");
            }
            var from = J.Date(c.Body, "date") ?? DateTime.Now;
            var slots = SlotsFor(c, pickup ? c.Catalog.PickupSlots : c.Catalog.DeliverySlots, from.Date);
            if (pickup || oneDay)
            {
                return Ok(slots.Where(s => !oneDay || s.Day == from.Date).Select(s => new Dictionary<string, object>
                {
                    ["pickupDate"] = s.Day,
                    ["timeSlotFromTo"] = $"{s.From:hh\\:mm} - {s.To:hh\\:mm}"
                }).ToList(), ("validTill", DateTime.UtcNow.AddHours(1).ToString("s")));
            }
            var task = new Dictionary<string, object>
            {
                ["result"] = slots.Select(s => new Dictionary<string, object>
                {
                    ["deliveryDate"] = s.Day,
                    ["timeSlotFrom"] = s.Day + s.From,
                    ["timeSlotTo"] = s.Day + s.To
                }).ToList(),
                ["id"] = c.State.Next().ToString(),
                ["exception"] = null,
                ["status"] = "RanToCompletion",
                ["isCanceled"] = false,
                ["isCompleted"] = true,
                ["isCompletedSuccessfully"] = true,
                ["creationOptions"] = "None",
                ["asyncState"] = null,
                ["isFaulted"] = false
            };
            var types = (c.Catalog.Reference("DeliveryOptions") ?? new JsonArray()).Select(x => J.Str(x, "name")).ToList();
            return Ok(task, ("deliveryTypes", types), ("validTill", DateTime.UtcNow.AddHours(1).ToString("s")));
        }

        public static List<(DateTime Day, TimeSpan From, TimeSpan To)> SlotsFor(Call c, List<Slot> slots, DateTime firstDay)
        {
            var list = new List<(DateTime, TimeSpan, TimeSpan)>();
            var earliest = DateTime.Now.AddMinutes(c.Settings.SlotCutoffMinutes);
            var today = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Unspecified);
            firstDay = DateTime.SpecifyKind(firstDay.Date, DateTimeKind.Unspecified);
            for (var day = firstDay < today ? today : firstDay; day < today.AddDays(c.Settings.OrderDays); day = day.AddDays(1))
            {
                foreach (var slot in slots ?? new List<Slot>())
                {
                    var start = TimeSpan.Parse(slot.From, CultureInfo.InvariantCulture);
                    if (day + start >= earliest)
                    {
                        list.Add((day, start, TimeSpan.Parse(slot.To, CultureInfo.InvariantCulture)));
                    }
                }
            }
            return list;
        }

        /// <summary>Reads "09:00-12:00", "09:00 - 12:00" or "9:00 AM - 12:00 PM" into two times.</summary>
        public static (TimeSpan From, TimeSpan To)? ParseSlot(string text)
        {
            var times = Regex.Matches(text ?? string.Empty, @"(\d{1,2})[:.](\d{2})\s*([AaPp][Mm])?");
            if (times.Count < 2)
            {
                return null;
            }
            TimeSpan Read(Match m)
            {
                var h = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) % 24;
                var ampm = m.Groups[3].Value.ToUpperInvariant();
                if (ampm == "PM" && h < 12)
                {
                    h += 12;
                }
                if (ampm == "AM" && h == 12)
                {
                    h = 0;
                }
                return new TimeSpan(h, int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), 0);
            }
            return (Read(times[0]), Read(times[1]));
        }

        private static object ClientSettings(Call c)
        {
            string Link(string v) => v != null && (v.StartsWith("pages/", StringComparison.Ordinal) || v.StartsWith("images/", StringComparison.Ordinal)) ? c.Local(v) : v;
            var settings = c.Catalog.ClientSettings.Select(s =>
            {
                var copy = (JsonObject)s.DeepClone();
                copy["value"] = Link(J.Str(copy, "value"));
                foreach (var entry in J.Arr(copy, "valueList").OfType<JsonObject>())
                {
                    foreach (var key in entry.Select(p => p.Key).ToList())
                    {
                        entry[key] = Link(J.Str(entry, key));
                    }
                }
                return copy;
            }).ToList();
            return Ok(settings, ("validTill", DateTime.UtcNow.AddHours(1)), ("additionalInfo", null));
        }

        /// <summary>
        /// Places and stores whose name holds the text, nearest first when a position is given,
        /// at most requiredCount of them.
        /// </summary>
        private static object Autocomplete(Call c)
        {
            var text = c.P("searchText")?.Trim();
            if (J.Empty(text))
            {
                return Fail("E0024", "Please type a place to search for.");
            }
            var lat = J.PNum(c.Body, "latitude", double.NaN);
            var lon = J.PNum(c.Body, "longitude", double.NaN);
            var count = (int)J.PNum(c.Body, "requiredCount", 10);
            var candidates = c.Catalog.Locations.Select(l => (Id: l.LocationId, l.Name, l.Latitude, l.Longitude))
                .Concat(c.Catalog.Outlets.Where(o => o.IsActive).Select(o => (Id: o.Code, o.Name, o.Latitude, o.Longitude)))
                .Where(x => x.Name.Contains(text, StringComparison.OrdinalIgnoreCase));
            candidates = double.IsNaN(lat) || double.IsNaN(lon)
                ? candidates.OrderBy(x => x.Name)
                : candidates.OrderBy(x => Catalog.DistanceKm(lat, lon, x.Latitude, x.Longitude));
            var result = candidates.Take(count > 0 ? count : 10)
                .Select(x => new Dictionary<string, object> { ["locationId"] = x.Id, ["name"] = x.Name }).ToList();
            return Ok(result);
        }

        private static object Notifications(Call c)
        {
            var mine = c.State.Notifications.TryGetValue(c.User.Id, out var list) ? list : new List<JsonObject>();
            var now = DateTime.Now;
            var all = mine.Select(n => n.DeepClone())
                .Concat(c.Catalog.Notifications.Where(n => (J.Date(n, "date") ?? now) <= now).Select(n => Images(c, n.DeepClone())))
                .OrderByDescending(n => J.Date(n, "date") ?? now)
                .ToList();
            return Ok(all);
        }
    }
}
