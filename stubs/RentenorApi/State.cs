// Stand-in for the shop's back end (Rentenor API): the in-memory state (users by phone number,
// OTPs, tokens, profiles, devices, addresses, saved carts, orders, payments, utility templates and
// payments, loyalty members) and the SMS outbox that stands in for the text-message gateway.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace RentenorApi
{
    public class User
    {
        public string Id { get; set; }
        public int Number { get; set; }
        public string Phone { get; set; }
        public string PhoneDigits { get; set; }
        public string CountryId { get; set; }
        public bool IsGuest { get; set; }
        public string DeviceId { get; set; }
        public bool AccountCreated { get; set; }
        public string TitleId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string VerifiedEmail { get; set; }
        public string Birthday { get; set; }
        public string ContactNumber { get; set; }
        public string DefaultOrderTypeId { get; set; }
        public string DefaultObjectId { get; set; }
        public int ProfileViews { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    public class Session
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string UserId { get; set; }
        public string CorrelationId { get; set; }
        public DateTime AccessExpires { get; set; }
        public DateTime RefreshExpires { get; set; }
    }

    public class Otp
    {
        public string CorrelationId { get; set; }
        public string Purpose { get; set; }
        public string Target { get; set; }
        public string Code { get; set; }
        public string UserId { get; set; }
        public string CountryId { get; set; }
        public string Digits { get; set; }
        public DateTime SentOn { get; set; }
        public DateTime Expires { get; set; }
        public int Attempts { get; set; }
        public bool Used { get; set; }
        public JsonObject Data { get; set; }
    }

    public class SmsMessage
    {
        public string To { get; set; }
        public string Code { get; set; }
        public string Text { get; set; }
        public DateTime SentOn { get; set; }
    }

    public class CartLine
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public double Qty { get; set; }
        public double UnitPrice { get; set; }
        public double Discount { get; set; }
        public string PromotionId { get; set; }
        /// <summary>The quantity UnitPrice is for; Qty is in the item's measure.</summary>
        public double BaseQty { get; set; } = 1;
        public double LineTotal => Math.Round(UnitPrice * Qty / BaseQty - Discount, 2);
    }

    public class SavedCart
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string Name { get; set; }
        public DateTime CreatedOn { get; set; }
        public List<CartLine> Lines { get; set; } = new List<CartLine>();
    }

    public class Order
    {
        public string OrderNo { get; set; }
        public string UserId { get; set; }
        public DateTime PlacedOn { get; set; }
        public DateTime OrderDate { get; set; }
        public string TimeSlot { get; set; }
        public string OrderTypeId { get; set; }
        public string OrderTypeName { get; set; }
        public string DeliveryAddressId { get; set; }
        public string OutletId { get; set; }
        public string PaymentMethod { get; set; }
        public string RefundOption { get; set; }
        public string Notes { get; set; }
        public string RecipientName { get; set; }
        public string RecipientMobileNo { get; set; }
        public List<CartLine> Lines { get; set; } = new List<CartLine>();
        public double SubTotal { get; set; }
        public double Discount { get; set; }
        public double DeliveryCharge { get; set; }
        public double Total { get; set; }
        public double NexusAmount { get; set; }
        public string RedemptionId { get; set; }
        public string Status { get; set; }
        public List<(string Status, DateTime On)> History { get; set; } = new List<(string, DateTime)>();
        public bool Reviewed { get; set; }
        public bool PointsAwarded { get; set; }
    }

    /// <summary>
    /// What the card gateway knows of one payment (an order or a utility batch): Unpaid until a
    /// test marks it paid, since nothing here can take money.
    /// </summary>
    public class Payment
    {
        public string Id { get; set; }
        public string Kind { get; set; }
        public string UserId { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; } = "Unpaid";
        public DateTime? PaidOn { get; set; }
    }

    public class UtilityTemplate
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public string ReferenceNumber { get; set; }
        public string NickName { get; set; }
        public int DetailId { get; set; }
        public bool IsActive { get; set; }
        public double LastAmount { get; set; }
    }

    public class UtilityLine
    {
        public int PaymentId { get; set; }
        public int ModeId { get; set; }
        public string AccountNumber { get; set; }
        public double Amount { get; set; }
        public double CardCommission { get; set; }
        public double ServiceCommission { get; set; }
        public double LineTotal => Math.Round(Amount + CardCommission + ServiceCommission, 2);
    }

    public class UtilityBatch
    {
        public string BatchNo { get; set; }
        public string UserId { get; set; }
        public DateTime CreatedOn { get; set; }
        public string PaymentOption { get; set; }
        public List<UtilityLine> Lines { get; set; } = new List<UtilityLine>();
        public double Total => Math.Round(Lines.Sum(l => l.LineTotal), 2);
        public string Status { get; set; } = "Pending";
    }

    public class LoyaltyMember
    {
        public string CardNo { get; set; }
        public int CustomerId { get; set; }
        public string UserId { get; set; }
        public string Phone { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Nic { get; set; }
        public double PointsAwarded { get; set; }
        public double PointsRedeemed { get; set; }
        public double Balance => PointsAwarded - PointsRedeemed;
    }

    public class Redemption
    {
        public int TrxRefId { get; set; }
        public string Reference { get; set; }
        public string CardNo { get; set; }
        public string UserId { get; set; }
        public double Points { get; set; }
        public double Amount { get; set; }
        public string ApprovalCode { get; set; }
        public int Attempts { get; set; }
        public int SmsCount { get; set; }
        public string RedemptionId { get; set; }
        public string Status { get; set; } = "Pending";
        public string OrderNo { get; set; }
        public DateTime On { get; set; }
    }

    public class RentenorState
    {
        public readonly object Sync = new object();
        public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly Dictionary<string, Otp> Otps = new Dictionary<string, Otp>();
        public readonly List<SmsMessage> Outbox = new List<SmsMessage>();
        public readonly Dictionary<string, JsonObject> Devices = new Dictionary<string, JsonObject>();
        public readonly Dictionary<string, JsonObject> Addresses = new Dictionary<string, JsonObject>();
        public readonly Dictionary<string, string> AddressOwners = new Dictionary<string, string>();
        public readonly Dictionary<string, SavedCart> SavedCarts = new Dictionary<string, SavedCart>();
        public readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        public readonly Dictionary<string, Payment> Payments = new Dictionary<string, Payment>();
        public readonly Dictionary<string, double> Stock = new Dictionary<string, double>();
        public readonly List<UtilityTemplate> Templates = new List<UtilityTemplate>();
        public readonly Dictionary<string, UtilityBatch> Batches = new Dictionary<string, UtilityBatch>();
        public readonly Dictionary<string, LoyaltyMember> Members = new Dictionary<string, LoyaltyMember>();
        public readonly Dictionary<string, Redemption> Redemptions = new Dictionary<string, Redemption>();
        public readonly List<JsonObject> Reviews = new List<JsonObject>();
        public readonly List<JsonObject> Feedback = new List<JsonObject>();
        public readonly Dictionary<string, List<JsonObject>> Notifications = new Dictionary<string, List<JsonObject>>();
        /// <summary>Routes that answer a server error (500) until removed; only tests fill this.</summary>
        public readonly HashSet<string> FailingRoutes = new HashSet<string>();
        /// <summary>Routes whose connection is dropped without an answer until removed; only tests fill this.</summary>
        public readonly HashSet<string> DroppedRoutes = new HashSet<string>();
        private int sequence = 1000;

        public Catalog Catalog { get; }

        public RentenorState(Catalog catalog)
        {
            Catalog = catalog;
        }

        public int Next()
        {
            return ++sequence;
        }

        public static string Random(int bytes = 24)
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static string Digits(int length)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                sb.Append(RandomNumberGenerator.GetInt32(10));
            }
            return sb.ToString();
        }

        /// <summary>The last text message sent to a number or address (what a phone would show).</summary>
        public SmsMessage LastMessageTo(string to)
        {
            lock (Sync)
            {
                var digits = new string((to ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
                return Outbox.LastOrDefault(m => m.To == to || new string(m.To.Where(char.IsLetterOrDigit).ToArray()).EndsWith(digits, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>Sends a code: prints it where the SMS or e-mail would go and keeps it in the outbox.</summary>
        public void Send(string to, string code, string text)
        {
            Outbox.Add(new SmsMessage { To = to, Code = code, Text = text, SentOn = DateTime.UtcNow });
            Console.WriteLine(text);
        }

        /// <summary>
        /// An unsigned JWT: the app decodes it (JwtSecurityTokenHandler) for "exp" and the
        /// "IsGuestAccount" claim, and never checks a signature.
        /// </summary>
        public Session IssueTokens(User user, string correlationId)
        {
            var now = DateTime.UtcNow;
            var expires = now.AddMinutes(Catalog.Settings.AccessTokenMinutes);
            string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var payload = new JsonObject
            {
                ["sub"] = user.Id,
                ["jti"] = Random(12),
                ["phone_number"] = user.Phone ?? string.Empty,
                ["IsGuestAccount"] = user.IsGuest ? "True" : "False",
                ["iat"] = new DateTimeOffset(now).ToUnixTimeSeconds(),
                ["exp"] = new DateTimeOffset(expires).ToUnixTimeSeconds()
            };
            var session = new Session
            {
                AccessToken = B64("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + B64(payload.ToJsonString(J.WriteOptions)) + ".",
                RefreshToken = Random(32),
                UserId = user.Id,
                CorrelationId = correlationId,
                AccessExpires = expires,
                RefreshExpires = now.AddDays(Catalog.Settings.RefreshTokenDays)
            };
            Sessions[session.AccessToken] = session;
            return session;
        }

        public Session Resolve(string accessToken)
        {
            if (accessToken != null && Sessions.TryGetValue(accessToken, out var s) && s.AccessExpires > DateTime.UtcNow && Users.ContainsKey(s.UserId))
            {
                return s;
            }
            return null;
        }

        public User NewUser(string phone, string digits, string countryId, bool guest, string deviceId)
        {
            var number = Next();
            var user = new User
            {
                Id = number.ToString(),
                Number = number,
                Phone = phone,
                PhoneDigits = digits,
                CountryId = countryId,
                IsGuest = guest,
                DeviceId = deviceId,
                CreatedOn = DateTime.UtcNow
            };
            Users[user.Id] = user;
            return user;
        }

        public User UserByPhone(string phone)
        {
            return Users.Values.FirstOrDefault(u => !u.IsGuest && u.Phone == phone);
        }

        public void RemoveUser(User user)
        {
            Users.Remove(user.Id);
            foreach (var key in Sessions.Where(s => s.Value.UserId == user.Id).Select(s => s.Key).ToList())
            {
                Sessions.Remove(key);
            }
            foreach (var id in AddressOwners.Where(a => a.Value == user.Id).Select(a => a.Key).ToList())
            {
                AddressOwners.Remove(id);
                Addresses.Remove(id);
            }
            foreach (var id in SavedCarts.Where(c => c.Value.UserId == user.Id).Select(c => c.Key).ToList())
            {
                SavedCarts.Remove(id);
            }
            Templates.RemoveAll(t => t.UserId == user.Id);
            Notifications.Remove(user.Id);
            foreach (var key in Devices.Where(d => J.Str(d.Value, "userId") == user.Id).Select(d => d.Key).ToList())
            {
                Devices.Remove(key);
            }
        }

        public LoyaltyMember MemberOf(User user)
        {
            return user == null ? null : Members.Values.FirstOrDefault(m => m.UserId == user.Id);
        }

        /// <summary>Stock of a product at an outlet: the catalogue figure less what orders took.</summary>
        public double StockAt(Product product, Outlet outlet)
        {
            var key = outlet.Id + "|" + product.Id;
            if (!Stock.TryGetValue(key, out var qty))
            {
                qty = product.Stock.TryGetValue(outlet.Id, out var s) ? s : (product.Stock.TryGetValue(outlet.Code ?? string.Empty, out s) ? s : product.DefaultStock);
                Stock[key] = qty;
            }
            return qty;
        }

        public void TakeStock(Product product, Outlet outlet, double qty)
        {
            Stock[outlet.Id + "|" + product.Id] = Math.Max(0, StockAt(product, outlet) - qty);
        }

        public void Notify(string userId, string category, string header, string message)
        {
            if (!Notifications.TryGetValue(userId, out var list))
            {
                Notifications[userId] = list = new List<JsonObject>();
            }
            list.Add(new JsonObject
            {
                ["notificationCategory"] = category,
                ["notificationHeader"] = header,
                ["notificationIcon"] = category.ToLowerInvariant(),
                ["message"] = message,
                ["imageUrl"] = null,
                ["date"] = DateTime.Now.ToString("s"),
                ["redirectUrl"] = null,
                ["isExternalPage"] = false
            });
        }

        /// <summary>
        /// Marks a payment paid (only the test route calls this) and applies what follows: the
        /// order is confirmed and earns loyalty points, or the utility batch succeeds.
        /// </summary>
        public Payment MarkPaid(string id)
        {
            if (!Payments.TryGetValue(id, out var payment))
            {
                return null;
            }
            payment.Status = "Paid";
            payment.PaidOn ??= DateTime.UtcNow;
            Settle(payment);
            return payment;
        }

        public void Settle(Payment payment)
        {
            if (payment.Kind == "order" && Orders.TryGetValue(payment.Id, out var order))
            {
                if (order.Status == "Pending")
                {
                    order.Status = "Placed";
                    order.History.Add(("Placed", DateTime.Now));
                    Notify(order.UserId, "Order", "Payment received", $"Payment for order {order.OrderNo} was received.");
                }
                AwardPoints(order);
            }
            else if (payment.Kind == "utility" && Batches.TryGetValue(payment.Id, out var batch) && batch.Status == "Pending")
            {
                batch.Status = "Success";
                Notify(batch.UserId, "Utility", "Bill payment successful", $"Payment {batch.BatchNo} of {J.Money(batch.Total)} was successful.");
            }
        }

        /// <summary>
        /// A paid order earns points when its owner is a loyalty member; an order holding the
        /// loyalty registration product makes its owner a member.
        /// </summary>
        public void AwardPoints(Order order)
        {
            if (order.PointsAwarded || !Users.TryGetValue(order.UserId, out var user))
            {
                return;
            }
            order.PointsAwarded = true;
            var nexusProduct = Catalog.Settings.NexusProductId;
            if (!string.IsNullOrEmpty(nexusProduct) && order.Lines.Any(l => l.ProductId == nexusProduct) && MemberOf(user) == null)
            {
                Register(user, null);
            }
            var member = MemberOf(user);
            if (member != null && Catalog.Settings.AmountPerPoint > 0)
            {
                member.PointsAwarded += Math.Floor((order.Total - order.NexusAmount) / Catalog.Settings.AmountPerPoint);
            }
        }

        public LoyaltyMember Register(User user, string nic)
        {
            var member = new LoyaltyMember
            {
                CardNo = "7" + Digits(11),
                CustomerId = user.Number,
                UserId = user.Id,
                Phone = user.Phone,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
                Nic = nic,
                PointsAwarded = Catalog.Settings.WelcomePoints
            };
            Members[member.CardNo] = member;
            Notify(user.Id, "Nexus", "Welcome to Nexus", $"Your Nexus card {member.CardNo} is ready.");
            return member;
        }
    }
}
