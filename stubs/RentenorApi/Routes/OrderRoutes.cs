// Stand-in for the shop's back end (Rentenor API): order-service and payment-service routes
// (cart validation, quota, order details check, saved carts, checkout, orders, repeat-order check,
// card payment confirmation) and the loyalty (Nexus) points lookup and redemption.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using static RentenorApi.RentenorServer;

namespace RentenorApi
{
    public static class OrderRoutes
    {
        public static void Map(WebApplication app)
        {
            Post(app, "order-service/validatecart", true, ValidateCart);
            Post(app, "order-service/quota", true, Quota);
            Post(app, "order-service/validateorderdetails", true, ValidateOrderDetails);
            Post(app, "order-service/checkorder", true, CheckOrder);
            Post(app, "order-service/savecart", true, SaveCart);
            Post(app, "order-service/checkout", true, Checkout);
            Post(app, "order-service/myorders", true, MyOrders);
            Post(app, "order-service/myorderdetails", true, MyOrderDetails);
            Post(app, "order-service/NexusRedeemRequest", true, NexusRedeemRequest);
            Post(app, "order-service/nexusRedeemConfirm", true, NexusRedeemConfirm);
            Post(app, "order-service/nexusRedeemReverse", true, NexusRedeemReverse);
            Post(app, "payment-service/makepayment", true, MakePayment);
            Post(app, "shared-service/GetNexusData", true, GetNexusData);
        }

        // ---------- cart ----------

        private class CartCheck
        {
            public List<CartLine> Lines = new List<CartLine>();
            public List<object> ItemErrors = new List<object>();
            public List<object> Promotions = new List<object>();
            public double SubTotal => Math.Round(Lines.Sum(l => l.UnitPrice * l.Qty / l.BaseQty), 2);
            public double Discount => Math.Round(Lines.Sum(l => l.Discount), 2);
        }

        private static object ItemError(string itemId, string type, params string[] info)
        {
            return new Dictionary<string, object> { ["itemId"] = itemId, ["exceptionType"] = type, ["additionalInfo"] = info.ToList() };
        }

        /// <summary>
        /// Prices the lines from the catalogue (the app's own prices are not trusted) and lists each
        /// line's problem: unknown item, stock at the outlet, order limits, holiday, liquor age and
        /// hours.
        /// </summary>
        private static CartCheck EvaluateCart(Call c, JsonArray products, Outlet outlet, DateTime orderDate, string dateOfBirth)
        {
            var check = new CartCheck();
            foreach (var line in products)
            {
                var id = J.Str(line, "id") ?? J.Str(line, "itemId");
                var qty = J.Num(line, "qty", J.Num(line, "quantity"));
                var p = c.Catalog.Product(id);
                if (p == null || !p.IsActive)
                {
                    check.ItemErrors.Add(ItemError(id, "ItemNotAvailable"));
                    continue;
                }
                var stock = c.State.StockAt(p, outlet);
                if (qty <= 0)
                {
                    check.ItemErrors.Add(ItemError(p.Id, "InvalidQuantity"));
                }
                else if (stock <= 0 || qty > stock)
                {
                    check.ItemErrors.Add(ItemError(p.Id, "OutOfStock", "availableStock:" + stock));
                }
                else if (qty > p.MaxPerOrder)
                {
                    check.ItemErrors.Add(ItemError(p.Id, "ExceedMaxQty", "maxPerOrder:" + p.MaxPerOrder));
                }
                else if (qty < p.MinPerOrder)
                {
                    check.ItemErrors.Add(ItemError(p.Id, "BelowMinQty", "minPerOrder:" + p.MinPerOrder));
                }
                if (p.Holidays.Contains(orderDate.ToString("MM-dd")) || p.Holidays.Contains(orderDate.ToString("yyyy-MM-dd")))
                {
                    check.ItemErrors.Add(ItemError(p.Id, "ItemHolidayUnavailability", orderDate.ToString("yyyy-MM-dd")));
                }
                if (p.IsLiquor)
                {
                    var liquor = LiquorProblem(c, dateOfBirth);
                    if (liquor != null)
                    {
                        check.ItemErrors.Add(ItemError(p.Id, liquor));
                    }
                }
                // Priced as the app prices a line: the price is for one base quantity.
                var (discount, covered) = CatalogueRoutes.LineDiscount(p, qty / p.BaseQty);
                check.Lines.Add(new CartLine { ProductId = p.Id, Name = p.Name, Qty = qty, BaseQty = p.BaseQty, UnitPrice = p.Price, Discount = discount, PromotionId = covered > 0 ? p.Promotion.Id : null });
                if (covered > 0)
                {
                    check.Promotions.Add(CatalogueRoutes.PromotionOut(c, p));
                }
            }
            return check;
        }

        private static string LiquorProblem(Call c, string dateOfBirth)
        {
            if (J.Empty(dateOfBirth) || !DateTime.TryParse(dateOfBirth, out var dob))
            {
                return "AgeRestriction";
            }
            var today = DateTime.Today;
            var age = today.Year - dob.Year - (dob.Date > today.AddYears(-(today.Year - dob.Year)) ? 1 : 0);
            if (age < c.Settings.LiquorMinAge)
            {
                return "NotAgeMatched";
            }
            var hours = SharedRoutes.ParseSlot(c.Catalog.ClientSetting("LiquorAvailableTime") ?? c.Settings.LiquorHours);
            var now = DateTime.Now.TimeOfDay;
            return hours == null || (now >= hours.Value.From && now <= hours.Value.To) ? null : "TimeRestriction";
        }

        private static double DeliveryCharge(Call c, string orderTypeName, double net)
        {
            return orderTypeName == "Pickup" || net >= c.Settings.FreeDeliveryAbove ? 0 : c.Settings.DeliveryCharge;
        }

        private static string TypeOf(Call c, string orderTypeId, string storeId)
        {
            return UserRoutes.OrderTypeName(c, orderTypeId) ?? (J.Empty(storeId) ? "Delivery" : "Pickup");
        }

        private static object ValidateCart(Call c)
        {
            var storeId = c.P("storeId");
            var (outlet, error) = CatalogueRoutes.ResolveOutlet(c, storeId, c.P("deliveryAddressId"));
            if (error != null)
            {
                return Fail("E0100", error);
            }
            var check = EvaluateCart(c, J.Arr(c.Body, "products"), outlet, J.Date(c.Body, "orderDate") ?? DateTime.Today, J.Str(c.Body, "DateOfBirth"));
            var net = check.SubTotal - check.Discount;
            var charge = DeliveryCharge(c, TypeOf(c, c.P("orderTypeId"), storeId), net);
            var ok = check.ItemErrors.Count == 0;
            return new Dictionary<string, object>
            {
                ["isSuccess"] = ok,
                ["result"] = new Dictionary<string, object>
                {
                    ["subTotal"] = check.SubTotal,
                    ["discount"] = check.Discount,
                    ["deliveryCharge"] = charge,
                    ["total"] = Math.Round(net + charge, 2),
                    ["outletId"] = outlet.Id,
                    ["outletName"] = outlet.Name
                },
                ["itemError"] = check.ItemErrors,
                ["promotions"] = check.Promotions,
                ["error"] = ok ? null : new Dictionary<string, object> { ["Code"] = "E0101", ["Message"] = "Some items in your cart are not available as requested." }
            };
        }

        /// <summary>What is left of each item's daily limit (maxPerOrder a day) after today's orders.</summary>
        private static object Quota(Call c)
        {
            var today = DateTime.Today;
            var ordered = c.State.Orders.Values.Where(o => o.UserId == c.User.Id && o.PlacedOn.Date == today && o.Status != "Cancelled")
                .SelectMany(o => o.Lines).GroupBy(l => l.ProductId).ToDictionary(g => g.Key, g => g.Sum(l => l.Qty));
            var rows = new List<object>();
            var exceeded = new List<string>();
            foreach (var line in J.Arr(J.Param(c.Body, "products")))
            {
                var p = c.Catalog.Product(J.Str(line, "id"));
                if (p == null)
                {
                    continue;
                }
                var qty = J.Num(line, "qty");
                var used = ordered.TryGetValue(p.Id, out var u) ? u : 0;
                var remaining = Math.Max(0, p.MaxPerOrder - used);
                if (qty > remaining)
                {
                    exceeded.Add(p.Name);
                }
                rows.Add(new Dictionary<string, object> { ["itemId"] = p.Id, ["name"] = p.Name, ["quota"] = p.MaxPerOrder, ["orderedToday"] = used, ["remaining"] = remaining, ["requested"] = qty, ["isExceeded"] = qty > remaining });
            }
            return new Dictionary<string, object>
            {
                ["isSuccess"] = exceeded.Count == 0,
                ["result"] = rows,
                ["error"] = exceeded.Count == 0 ? null : new Dictionary<string, object> { ["Code"] = "E0102", ["Message"] = "Today's limit is reached for: " + string.Join(", ", exceeded) }
            };
        }

        // ---------- order details ----------

        private static object AttrError(string attribute, string type, string message)
        {
            return new Dictionary<string, object> { ["attribute"] = attribute, ["errorType"] = type, ["errorMessage"] = message };
        }

        /// <summary>Checks order type, address or store, date window, time slot, recipient and refund option.</summary>
        private static List<object> OrderDetailErrors(Call c, JsonNode body)
        {
            var errors = new List<object>();
            var storeId = J.Str(body, "storeId");
            var addressId = J.Str(body, "deliveryAddressId");
            var typeName = UserRoutes.OrderTypeName(c, J.Str(body, "orderTypeId"));
            if (typeName == null)
            {
                errors.Add(AttrError("orderTypeId", "Invalid", "Please choose delivery or pickup."));
                return errors;
            }
            if (typeName == "Delivery")
            {
                if (J.Empty(addressId) || !c.State.AddressOwners.TryGetValue(addressId, out var owner) || owner != c.User.Id)
                {
                    errors.Add(AttrError("deliveryAddressId", "Invalid", "Please choose one of your delivery addresses."));
                }
                else if (CatalogueRoutes.OutletForAddress(c, c.State.Addresses[addressId]).Error is string far)
                {
                    errors.Add(AttrError("deliveryAddressId", "OutOfRange", far));
                }
            }
            else if (c.Catalog.Outlet(storeId) == null)
            {
                errors.Add(AttrError("storeId", "Invalid", "Please choose a pickup store."));
            }
            var date = (J.Date(body, "orderDate") ?? DateTime.MinValue).Date;
            if (date < DateTime.Today || date >= DateTime.Today.AddDays(c.Settings.OrderDays))
            {
                errors.Add(AttrError("orderDate", "Invalid", $"Please choose a date within the next {c.Settings.OrderDays} days."));
            }
            else
            {
                var slot = SharedRoutes.ParseSlot(J.Str(body, "timeSlot"));
                var offered = SharedRoutes.SlotsFor(c, typeName == "Pickup" ? c.Catalog.PickupSlots : c.Catalog.DeliverySlots, date).Where(s => s.Day == date);
                if (slot == null || !offered.Any(s => s.From == slot.Value.From && s.To == slot.Value.To))
                {
                    errors.Add(AttrError("timeSlot", "Invalid", "This time slot is not available. Please choose another."));
                }
            }
            var mobile = J.Str(body, "recipientMobileNo");
            if (!J.Empty(mobile) && UserRoutes.NormalizePhone(c, mobile, J.Str(body, "recipientMobileNoCountryId")).Error is string bad)
            {
                errors.Add(AttrError("recipientMobileNo", "Invalid", bad));
            }
            var refund = J.Str(body, "refundOption");
            if (!J.Empty(refund))
            {
                var options = (c.Catalog.Reference("RefundOptions") ?? new JsonArray()).Concat(c.Catalog.Reference("RefundOptionsNew") ?? new JsonArray());
                if (!options.Any(o => J.Str(o, "name") == refund || J.Str(o, "objectId") == refund || J.Str(o, "id") == refund))
                {
                    errors.Add(AttrError("refundOption", "Invalid", "Please choose a refund option."));
                }
            }
            return errors;
        }

        private static object ValidateOrderDetails(Call c)
        {
            var errors = OrderDetailErrors(c, c.Body);
            return new Dictionary<string, object>
            {
                ["isSuccess"] = errors.Count == 0,
                ["attributeErrors"] = errors,
                ["error"] = errors.Count == 0 ? null : new Dictionary<string, object> { ["Code"] = "E0103", ["Message"] = ((Dictionary<string, object>)errors[0])["errorMessage"] }
            };
        }

        // ---------- saved carts ----------

        private static object SaveCart(Call c)
        {
            var action = J.Key(J.Str(c.Body, "ActionType"));
            var id = J.Str(c.Body, "SaveCartId");
            var products = J.Arr(c.Body, "products");
            var owned = !J.Empty(id) && c.State.SavedCarts.TryGetValue(id, out var existing) && existing.UserId == c.User.Id;
            if (action.Contains("delete") || action.Contains("remove"))
            {
                if (!owned)
                {
                    return Fail("E0104", "That saved cart was not found.");
                }
                var name = c.State.SavedCarts[id].Name;
                c.State.SavedCarts.Remove(id);
                return Ok(SaveCartResult($"Saved cart '{name}' was removed.", id));
            }
            if (action.Contains("view") || action.Contains("list") || action.Contains("get") || products.Count == 0)
            {
                var carts = c.State.SavedCarts.Values.Where(x => x.UserId == c.User.Id).OrderByDescending(x => x.CreatedOn).Select(x => new Dictionary<string, object>
                {
                    ["templateID"] = x.Id,
                    ["templateName"] = x.Name,
                    ["createdOn"] = x.CreatedOn.ToString("s"),
                    ["customerID"] = c.User.Id,
                    ["isActive"] = true,
                    ["itemList"] = x.Lines.Select(l => new Dictionary<string, object>
                    {
                        ["itemCode"] = c.Catalog.Product(l.ProductId)?.ItemCode,
                        ["itemName"] = l.Name,
                        ["id"] = l.ProductId,
                        ["quantity"] = l.Qty,
                        ["imageName"] = c.Img(c.Catalog.Product(l.ProductId)?.Images.FirstOrDefault()),
                        ["isLiquor"] = c.Catalog.Product(l.ProductId)?.IsLiquor ?? false
                    }).ToList()
                }).ToList();
                return Ok(new Dictionary<string, object> { ["statusCode"] = "200", ["errorList"] = new List<object>(), ["result"] = carts });
            }
            var lines = new List<CartLine>();
            foreach (var line in products)
            {
                var p = c.Catalog.Product(J.Str(line, "id"));
                var qty = J.Num(line, "qty");
                if (p == null || qty <= 0)
                {
                    return Fail("E0105", "A cart item is unknown or has no quantity.");
                }
                lines.Add(new CartLine { ProductId = p.Id, Name = p.Name, Qty = qty, UnitPrice = p.Price });
            }
            var templateName = J.Str(c.Body, "TemplateName")?.Trim();
            if (!owned)
            {
                id = "SC" + c.State.Next();
                var count = c.State.SavedCarts.Values.Count(x => x.UserId == c.User.Id);
                c.State.SavedCarts[id] = new SavedCart { Id = id, UserId = c.User.Id, Name = J.Empty(templateName) ? $"My cart {count + 1}" : templateName, CreatedOn = DateTime.Now };
            }
            var cart = c.State.SavedCarts[id];
            cart.Lines = lines;
            if (!J.Empty(templateName))
            {
                cart.Name = templateName;
            }
            return Ok(SaveCartResult($"Cart '{cart.Name}' was saved with {lines.Count} items.", id));
        }

        private static Dictionary<string, object> SaveCartResult(string message, string id)
        {
            return new Dictionary<string, object>
            {
                ["statusCode"] = "200",
                ["errorList"] = new List<object> { new Dictionary<string, object> { ["statusMessage"] = message, ["errorType"] = "Success", ["errorMessage"] = null, ["resourceCode"] = "OK" } },
                ["result"] = id
            };
        }

        // ---------- checkout and orders ----------

        private static object Checkout(Call c)
        {
            var storeId = c.P("storeId");
            var typeName = TypeOf(c, c.P("orderTypeId"), storeId);
            var body = c.Body.DeepClone();
            if (J.Empty(J.Str(body, "orderTypeId")))
            {
                body["orderTypeId"] = UserRoutes.OrderTypeId(c, typeName);
            }
            var detailErrors = OrderDetailErrors(c, body);
            if (detailErrors.Count > 0)
            {
                return Fail("E0103", (string)((Dictionary<string, object>)detailErrors[0])["errorMessage"], ("attributeErrors", detailErrors), ("itemError", new List<object>()));
            }
            var (outlet, error) = CatalogueRoutes.ResolveOutlet(c, typeName == "Pickup" ? storeId : null, typeName == "Pickup" ? null : c.P("deliveryAddressId"));
            if (error != null)
            {
                return Fail("E0100", error);
            }
            var products = J.Arr(c.Body, "products");
            if (products.Count == 0)
            {
                return Fail("E0106", "Your cart is empty.");
            }
            var orderDate = J.Date(c.Body, "orderDate").Value;
            var check = EvaluateCart(c, products, outlet, orderDate, J.Str(c.Body, "DateOfBirth"));
            if (check.ItemErrors.Count > 0)
            {
                return Fail("E0101", "Some items in your cart are not available as requested.", ("itemError", check.ItemErrors), ("promotions", check.Promotions));
            }
            var methodKey = c.P("paymentMethodId");
            var method = (c.Catalog.Reference("PaymentMethods") ?? new JsonArray()).FirstOrDefault(m => J.Str(m, "id") == methodKey || string.Equals(J.Str(m, "name"), methodKey, StringComparison.OrdinalIgnoreCase));
            if (method == null)
            {
                return Fail("E0107", "Please choose how to pay.");
            }
            var net = check.SubTotal - check.Discount;
            var order = new Order
            {
                OrderNo = "NZ" + c.State.Next() + RentenorState.Digits(4),
                UserId = c.User.Id,
                PlacedOn = DateTime.Now,
                OrderDate = orderDate.Date,
                TimeSlot = c.P("timeSlot"),
                OrderTypeId = J.Str(body, "orderTypeId"),
                OrderTypeName = typeName,
                DeliveryAddressId = typeName == "Delivery" ? c.P("deliveryAddressId") : null,
                OutletId = outlet.Id,
                PaymentMethod = J.Str(method, "name"),
                RefundOption = c.P("refundOption"),
                Notes = c.P("notes"),
                RecipientName = c.P("recipientName"),
                RecipientMobileNo = c.P("recipientMobileNo"),
                Lines = check.Lines,
                SubTotal = check.SubTotal,
                Discount = check.Discount,
                DeliveryCharge = DeliveryCharge(c, typeName, net)
            };
            order.Total = Math.Round(net + order.DeliveryCharge, 2);
            var redemptionRef = c.P("NexusReferenceId");
            Redemption redemption = null;
            if (!J.Empty(redemptionRef) || J.Bool(c.Body, "IsNexusRedeemPayment"))
            {
                redemption = c.State.Redemptions.Values.FirstOrDefault(r => r.RedemptionId == redemptionRef || r.Reference == redemptionRef);
                if (redemption == null || redemption.UserId != c.User.Id || redemption.Status != "Redeemed" || redemption.OrderNo != null)
                {
                    return Fail("E0108", "The Nexus redemption was not found or is already used.");
                }
                if (redemption.Amount > order.Total + 0.001)
                {
                    return Fail("E0108", $"The redeemed points are worth {J.Money(redemption.Amount)}, more than the order total {J.Money(order.Total)}.");
                }
                order.NexusAmount = redemption.Amount;
                order.RedemptionId = redemption.RedemptionId;
            }
            var due = Math.Round(order.Total - order.NexusAmount, 2);
            var methodName = J.Key(J.Str(method, "name"));
            if (methodName == "nexus" && due > 0)
            {
                return Fail("E0109", "The redeemed points do not cover this order.");
            }
            foreach (var line in order.Lines)
            {
                c.State.TakeStock(c.Catalog.Product(line.ProductId), outlet, line.Qty);
            }
            if (redemption != null)
            {
                redemption.OrderNo = order.OrderNo;
            }
            var payment = new Payment { Id = order.OrderNo, Kind = "order", UserId = c.User.Id, Amount = due };
            c.State.Payments[payment.Id] = payment;
            order.Status = "Pending";
            order.History.Add(("Pending", DateTime.Now));
            c.State.Orders[order.OrderNo] = order;
            c.State.Notify(c.User.Id, "Order", "Order received", $"Order {order.OrderNo} of {c.Catalog.CurrencySymbol} {J.Money(order.Total)} was received.");
            if (due <= 0)
            {
                payment.Status = "Paid";
                payment.PaidOn = DateTime.UtcNow;
                c.State.Settle(payment);
            }
            else if (methodName == "cash" || methodName.Contains("cashondelivery"))
            {
                payment.Status = "CashOnDelivery";
                c.State.Settle(payment);
            }
            var result = new Dictionary<string, object>
            {
                ["orderId"] = order.OrderNo,
                ["orderNo"] = order.OrderNo,
                ["totalAmount"] = order.Total,
                ["amountDue"] = due,
                ["paymentStatus"] = payment.Status
            };
            return Ok(JsonSerializer.Serialize(result, J.WriteOptions), ("itemError", new List<object>()), ("promotions", check.Promotions));
        }

        private static string StatusText(string status)
        {
            switch (status)
            {
                case "Pending": return "Payment pending";
                case "Placed": return "Order placed";
                case "Cancelled": return "Cancelled";
                default: return status;
            }
        }

        private static Dictionary<string, object> OrderSummary(Call c, Order o)
        {
            var payment = c.State.Payments.TryGetValue(o.OrderNo, out var p) ? p : null;
            return new Dictionary<string, object>
            {
                ["orderId"] = o.OrderNo,
                ["orderNo"] = o.OrderNo,
                ["orderDate"] = o.PlacedOn,
                ["deliveryDate"] = o.OrderDate,
                ["timeSlot"] = o.TimeSlot,
                ["orderStatus"] = o.Status,
                ["orderStatusString"] = StatusText(o.Status),
                ["orderType"] = o.OrderTypeName,
                ["orderTotal"] = o.Total,
                ["amountDue"] = Math.Round(o.Total - o.NexusAmount, 2),
                ["paymentMethod"] = o.PaymentMethod,
                ["paymentStatus"] = payment?.Status,
                ["itemCount"] = o.Lines.Count,
                ["isReviewed"] = o.Reviewed
            };
        }

        private static object MyOrders(Call c)
        {
            var orders = c.State.Orders.Values.Where(o => o.UserId == c.User.Id).OrderByDescending(o => o.PlacedOn).ToList();
            var status = c.P("orderStatus") ?? c.P("status");
            if (!J.Empty(status))
            {
                orders = orders.Where(o => string.Equals(o.Status, status, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            var pageSize = (int)J.PNum(c.Body, "pageSize", 0);
            var pageNo = (int)J.PNum(c.Body, "pageNo", 0);
            var page = pageSize > 0 ? orders.Skip(pageNo * pageSize).Take(pageSize) : orders;
            return Ok(page.Select(o => OrderSummary(c, o)).ToList());
        }

        private static Order OwnOrder(Call c)
        {
            var no = c.P("orderNo") ?? c.P("orderId") ?? c.P("OrderId");
            return !J.Empty(no) && c.State.Orders.TryGetValue(no, out var o) && o.UserId == c.User.Id ? o : null;
        }

        private static object MyOrderDetails(Call c)
        {
            var o = OwnOrder(c);
            if (o == null)
            {
                return Fail("E0110", "That order was not found.");
            }
            var detail = OrderSummary(c, o);
            detail["items"] = o.Lines.Select(l => new Dictionary<string, object>
            {
                ["id"] = l.ProductId,
                ["itemCode"] = c.Catalog.Product(l.ProductId)?.ItemCode,
                ["name"] = l.Name,
                ["qty"] = l.Qty,
                ["unitPrice"] = l.UnitPrice,
                ["discount"] = l.Discount,
                ["promotionId"] = l.PromotionId,
                ["lineTotal"] = l.LineTotal,
                ["image"] = c.Img(c.Catalog.Product(l.ProductId)?.Images.FirstOrDefault())
            }).ToList();
            detail["subTotal"] = o.SubTotal;
            detail["discount"] = o.Discount;
            detail["deliveryCharge"] = o.DeliveryCharge;
            detail["nexusAmount"] = o.NexusAmount;
            detail["refundOption"] = o.RefundOption;
            detail["notes"] = o.Notes;
            detail["recipientName"] = o.RecipientName;
            detail["recipientMobileNo"] = o.RecipientMobileNo;
            var outlet = c.Catalog.Outlet(o.OutletId);
            detail["store"] = outlet == null ? null : new Dictionary<string, object> { ["id"] = outlet.Id, ["code"] = outlet.Code, ["name"] = outlet.Name, ["address"] = outlet.Address };
            detail["deliveryAddress"] = o.DeliveryAddressId != null && c.State.Addresses.TryGetValue(o.DeliveryAddressId, out var a) ? UserRoutes.AddressOut(c, a) : null;
            var steps = new[] { "Pending", "Placed", "Ready", o.OrderTypeName == "Pickup" ? "Collected" : "Delivered" };
            var reached = o.History.Select(h => h.Status).ToList();
            detail["tracker"] = steps.Select((s, i) => new Dictionary<string, object>
            {
                ["status"] = s,
                ["statusDisplay"] = StatusText(s),
                ["displayOrder"] = i + 1,
                ["dateTime"] = reached.Contains(s) ? o.History.First(h => h.Status == s).On.ToString("s") : null,
                ["isCurrent"] = s == o.Status
            }).ToList();
            return Ok(detail);
        }

        /// <summary>Repeat-order check: each item of a past order against today's catalogue and stock.</summary>
        private static object CheckOrder(Call c)
        {
            var o = OwnOrder(c);
            if (o == null)
            {
                return Fail("E0110", "That order was not found.");
            }
            var storeId = c.P("storeId");
            var addressId = c.P("deliveryAddressId");
            var (outlet, error) = J.Empty(storeId) && J.Empty(addressId)
                ? (c.Catalog.Outlet(o.OutletId), null)
                : CatalogueRoutes.ResolveOutlet(c, storeId, addressId);
            if (error != null || outlet == null)
            {
                return Fail("E0100", error ?? "The order's store is closed.");
            }
            var items = o.Lines.Select(l =>
            {
                var p = c.Catalog.Product(l.ProductId);
                var stock = p == null || !p.IsActive ? 0 : c.State.StockAt(p, outlet);
                var problem = p == null || !p.IsActive ? "ItemNotAvailable" : stock < l.Qty ? "OutOfStock" : null;
                return new Dictionary<string, object>
                {
                    ["id"] = l.ProductId,
                    ["name"] = l.Name,
                    ["qty"] = l.Qty,
                    ["unitPrice"] = p?.Price ?? l.UnitPrice,
                    ["availableStock"] = stock,
                    ["isAvailable"] = problem == null,
                    ["exceptionType"] = problem
                };
            }).ToList();
            return Ok(new Dictionary<string, object>
            {
                ["orderNo"] = o.OrderNo,
                ["storeId"] = outlet.Id,
                ["items"] = items,
                ["allAvailable"] = items.All(i => (bool)i["isAvailable"])
            });
        }

        /// <summary>
        /// After the gateway page: the order counts as paid only when the gateway (the test route)
        /// said so, or no card payment was needed. An unpaid order answers with an empty result,
        /// which the app shows as a declined payment.
        /// </summary>
        private static object MakePayment(Call c)
        {
            var no = J.Str(c.Body, "orderNo");
            if (J.Empty(no) || !c.State.Orders.TryGetValue(no, out var order) || order.UserId != c.User.Id)
            {
                return Fail("E0110", "That order was not found.");
            }
            var payment = c.State.Payments[no];
            if (payment.Status == "Paid" || payment.Status == "CashOnDelivery")
            {
                c.State.Settle(payment);
                return Ok(order.OrderNo, ("statusMessage", "Payment received."));
            }
            return Ok(string.Empty, ("statusMessage", "The card payment was not received."));
        }

        // ---------- loyalty (Nexus) ----------

        private static Dictionary<string, object> MemberFields(LoyaltyMember m)
        {
            return new Dictionary<string, object>
            {
                ["custID"] = m.CustomerId,
                ["custName"] = $"{m.FirstName} {m.LastName}".Trim(),
                ["custNexusCardNo"] = m.CardNo,
                ["custRegisteredMob"] = m.Phone,
                ["custPointsAwarded"] = (long)m.PointsAwarded,
                ["custPointsRedeemed"] = (long)m.PointsRedeemed,
                ["custBalPoints"] = (long)m.Balance,
                ["custStatus"] = 1,
                ["custStatusDesc"] = "Active",
                ["custPointsStatus"] = 1,
                ["custPointsStatusDesc"] = "Active",
                ["expirePoints"] = 0,
                ["custChangeMoney"] = 0,
                ["firstName"] = m.FirstName,
                ["lastName"] = m.LastName,
                ["email"] = m.Email,
                ["custNIC"] = m.Nic
            };
        }

        private static object NexusFail(string code, string message)
        {
            return Fail(code, message, ("validTill", DateTime.UtcNow.AddMinutes(10)));
        }

        /// <summary>A card by its number, else by its registered mobile number (leading zero or not).</summary>
        private static LoyaltyMember FindMember(Call c, string cardOrMobile)
        {
            cardOrMobile = cardOrMobile?.Trim();
            if (J.Empty(cardOrMobile))
            {
                return null;
            }
            if (c.State.Members.TryGetValue(cardOrMobile, out var m))
            {
                return m;
            }
            var digits = new string(cardOrMobile.Where(char.IsDigit).ToArray()).TrimStart('0');
            return digits.Length < 7 ? null : c.State.Members.Values.FirstOrDefault(x => new string((x.Phone ?? string.Empty).Where(char.IsDigit).ToArray()).EndsWith(digits, StringComparison.Ordinal));
        }

        private static object GetNexusData(Call c)
        {
            var cardNo = J.Str(c.Body, "NexusNo");
            var member = J.Empty(cardNo) ? c.State.MemberOf(c.User) : FindMember(c, cardNo);
            if (member == null)
            {
                return NexusFail("E0130", J.Empty(cardNo) ? "You have no Nexus card yet." : "No Nexus card has that number.");
            }
            var (outlet, _) = CatalogueRoutes.ResolveOutlet(c, J.Str(c.Body, "StoreId"), J.Str(c.Body, "DeliveryAddressId"));
            return Ok(new Dictionary<string, object>
            {
                ["customerId"] = member.CustomerId.ToString(),
                ["customerName"] = $"{member.FirstName} {member.LastName}".Trim(),
                ["nexusCardNo"] = member.CardNo,
                ["registeredMobileNo"] = member.Phone,
                ["firstName"] = member.FirstName,
                ["lastName"] = member.LastName,
                ["email"] = member.Email,
                ["custPointsAwarded"] = member.PointsAwarded,
                ["custPointsRedeemed"] = member.PointsRedeemed,
                ["custBalPoints"] = member.Balance,
                ["custChangeMoney"] = 0,
                ["expirePoints"] = 0,
                ["custNIC"] = member.Nic,
                ["nexusPoints"] = member.Balance,
                ["storeCode"] = outlet?.Code
            }, ("validTill", DateTime.UtcNow.AddMinutes(10)), ("additionalInfo", null));
        }

        /// <summary>
        /// Step one: checks card, mobile number and points, then sends an approval code to the
        /// card's registered mobile. Asking again with the same trxReferance resends a new code.
        /// </summary>
        private static object NexusRedeemRequest(Call c)
        {
            var cardNo = J.Str(c.Body, "custNexusCardNo")?.Trim();
            var member = FindMember(c, J.Empty(cardNo) ? J.Str(c.Body, "custMobileNo") : cardNo);
            if (member == null)
            {
                return NexusFail("E0130", "No Nexus card has that number.");
            }
            var mobile = new string((J.Str(c.Body, "custMobileNo") ?? string.Empty).Where(char.IsDigit).ToArray()).TrimStart('0');
            if (mobile.Length == 0 || !new string(member.Phone.Where(char.IsDigit).ToArray()).EndsWith(mobile, StringComparison.Ordinal))
            {
                return NexusFail("E0131", "The mobile number is not the one registered for this card.");
            }
            var points = J.Num(c.Body, "TrxPointsRedeemed");
            var amount = J.Num(c.Body, "trxAmount");
            if (points <= 0 || points != Math.Floor(points))
            {
                return NexusFail("E0132", "Please enter a whole number of points to redeem.");
            }
            if (points > member.Balance)
            {
                return NexusFail("E0133", $"The card has only {member.Balance} points.");
            }
            if (amount <= 0 || points * c.Settings.PointValue > amount + 0.001)
            {
                return NexusFail("E0134", "You cannot redeem more than the amount to pay.");
            }
            var reference = J.Str(c.Body, "trxReferance");
            if (J.Empty(reference))
            {
                reference = "TRX" + c.State.Next();
            }
            if (!c.State.Redemptions.TryGetValue(reference, out var redemption) || redemption.Status != "Pending")
            {
                redemption = new Redemption { TrxRefId = c.State.Next(), Reference = reference, UserId = c.User.Id, On = DateTime.Now };
                c.State.Redemptions[reference] = redemption;
            }
            if (redemption.SmsCount >= 3)
            {
                return NexusFail("E0135", "Too many code requests for this redemption.");
            }
            redemption.SmsCount++;
            redemption.CardNo = member.CardNo;
            redemption.Points = points;
            redemption.Amount = Math.Round(points * c.Settings.PointValue, 2);
            redemption.ApprovalCode = RentenorState.Digits(c.Settings.NexusOtpLength);
            redemption.Attempts = 0;
            c.State.Send(member.Phone, redemption.ApprovalCode, $"Nexus approval code for {member.Phone}: {redemption.ApprovalCode}");
            var result = MemberFields(member);
            result["merStatus"] = 1;
            result["merStatusDesc"] = "Approval code sent";
            result["trxStatus"] = 0;
            result["trxStatusDesc"] = "Pending approval";
            result["trxRefID"] = redemption.TrxRefId;
            result["custTrxStatus"] = 0;
            result["custTrxStatusDesc"] = "Pending approval";
            result["trxReferance"] = reference;
            return Ok(result, ("validTill", DateTime.UtcNow.AddMinutes(c.Settings.OtpMinutes)));
        }

        /// <summary>Step two: the approval code takes the points off the card and gives a redemption id.</summary>
        private static object NexusRedeemConfirm(Call c)
        {
            var reference = J.Str(c.Body, "trxReferance");
            if (J.Empty(reference) || !c.State.Redemptions.TryGetValue(reference, out var redemption) || redemption.UserId != c.User.Id || redemption.Status != "Pending")
            {
                return NexusFail("E0136", "No redemption is waiting for approval with that reference.");
            }
            var member = c.State.Members[redemption.CardNo];
            if (redemption.Attempts >= c.Settings.OtpMaxAttempts)
            {
                return NexusFail("E0072", "Too many wrong codes. Please ask for a new code.");
            }
            if (redemption.ApprovalCode != J.Str(c.Body, "ApprovalCode")?.Trim())
            {
                redemption.Attempts++;
                return NexusFail("E0002", "The approval code is incorrect.");
            }
            if (redemption.Points > member.Balance)
            {
                return NexusFail("E0133", $"The card has only {member.Balance} points.");
            }
            member.PointsRedeemed += redemption.Points;
            redemption.Status = "Redeemed";
            redemption.RedemptionId = "NXR" + redemption.TrxRefId;
            var amountToPay = J.Num(c.Body, "trxAmount", redemption.Amount);
            c.State.Notify(c.User.Id, "Nexus", "Points redeemed", $"{redemption.Points} points were redeemed from card {member.CardNo}.");
            return Ok(new Dictionary<string, object>
            {
                ["id"] = redemption.TrxRefId,
                ["orderId"] = redemption.RedemptionId,
                ["paymentId"] = "PAY" + redemption.TrxRefId,
                ["custPointsRedeemed"] = member.PointsRedeemed,
                ["custBalPoints"] = member.Balance,
                ["trxRefID"] = redemption.TrxRefId,
                ["custRegisteredMob"] = member.Phone,
                ["redeemedNexusPoints"] = redemption.Points,
                ["redeemedChangeMoney"] = 0,
                ["isCurrent"] = true,
                ["merStatus"] = 1,
                ["merStatusDesc"] = "Success",
                ["trxStatus"] = "1",
                ["trxStatusDesc"] = "Redeemed",
                ["custStatus"] = 1,
                ["custStatusDesc"] = "Active",
                ["custTrxStatus"] = 1,
                ["custTrxStatusDesc"] = "Redeemed",
                ["isReconciled"] = false,
                ["isFullyReedem"] = redemption.Amount >= amountToPay,
                ["isNexus"] = true,
                ["customerId"] = member.CustomerId,
                ["custPointsAwarded"] = (long)member.PointsAwarded,
                ["custPointsStatus"] = 1,
                ["createdBy"] = c.User.Id
            }, ("validTill", DateTime.UtcNow.AddMinutes(10)));
        }

        /// <summary>Gives the points back, unless the redemption already paid an order that was paid.</summary>
        private static object NexusRedeemReverse(Call c)
        {
            var id = J.Str(c.Body, "OrderId");
            var redemption = c.State.Redemptions.Values.FirstOrDefault(r => (r.RedemptionId == id || r.Reference == id || r.OrderNo == id) && r.UserId == c.User.Id);
            if (redemption == null || redemption.Status != "Redeemed")
            {
                return NexusFail("E0137", "No redeemed points were found for that order.");
            }
            if (redemption.OrderNo != null && c.State.Payments.TryGetValue(redemption.OrderNo, out var p) && p.Status == "Paid")
            {
                return NexusFail("E0138", "The points already paid for an order and cannot be given back.");
            }
            var member = c.State.Members[redemption.CardNo];
            member.PointsRedeemed -= redemption.Points;
            redemption.Status = "Reversed";
            if (redemption.OrderNo != null && c.State.Orders.TryGetValue(redemption.OrderNo, out var order) && order.Status == "Pending")
            {
                order.NexusAmount = 0;
                order.RedemptionId = null;
                c.State.Payments[order.OrderNo].Amount = order.Total;
            }
            var result = MemberFields(member);
            result["merStatus"] = 1;
            result["merStatusDesc"] = "Success";
            result["trxStatus"] = 2;
            result["trxStatusDesc"] = "Reversed";
            result["trxRefID"] = redemption.TrxRefId;
            result["custTrxStatus"] = 2;
            result["custTrxStatusDesc"] = "Reversed";
            return Ok(result, ("validTill", DateTime.UtcNow.AddMinutes(10)));
        }
    }
}
