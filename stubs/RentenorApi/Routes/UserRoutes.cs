// Stand-in for the shop's back end (Rentenor API): user-service routes (sign-in by OTP, token
// refresh, account, profile, defaults, devices, e-mail verification, account deletion, delivery
// addresses, loyalty registration, feedback and reviews).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using static RentenorApi.RentenorServer;

namespace RentenorApi
{
    public static class UserRoutes
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static void Map(WebApplication app)
        {
            Post(app, "user-service/authenticate", false, Authenticate);
            Post(app, "user-service/accesstoken", false, RefreshToken);
            Post(app, "user-service/account", true, CreateAccount);
            Post(app, "user-service/profile", true, Profile);
            Post(app, "user-service/defaultinfo", true, DefaultInfo);
            Post(app, "user-service/device", true, Device);
            Post(app, "user-service/verifyemail", true, VerifyEmail);
            Post(app, "user-service/UserDelete", true, DeleteUser);
            Post(app, "user-service/deliveryaddress", true, DeliveryAddress);
            Post(app, "user-service/nexus", true, NexusRegistration);
            Post(app, "user-service/feedback", true, Feedback);
            Post(app, "user-service/review", true, Review);
        }

        // ---------- sign-in ----------

        /// <summary>
        /// No code in the body: send one to the phone. A code: check it and sign in. No phone but a
        /// correlation id that is not a phone request: a guest session for the device.
        /// </summary>
        private static object Authenticate(Call c)
        {
            var phoneRaw = c.P("phoneNumber");
            var otp = c.P("otp");
            var correlationId = c.P("correlationId");
            if (J.Empty(otp))
            {
                return SendPhoneOtp(c, phoneRaw, c.P("countryId"));
            }
            if (J.Empty(phoneRaw) && !J.Empty(correlationId) && !c.State.Otps.ContainsKey(correlationId))
            {
                var deviceId = J.Str(c.Body, "deviceId") ?? "unknown-device";
                var guest = c.State.Users.Values.FirstOrDefault(u => u.IsGuest && u.DeviceId == deviceId)
                    ?? c.State.NewUser(null, null, null, true, deviceId);
                guest.AccountCreated = true;
                return Ok(SignInResult(c, guest, c.State.IssueTokens(guest, correlationId)));
            }
            return VerifyPhoneOtp(c, phoneRaw, correlationId, otp);
        }

        private static object SendPhoneOtp(Call c, string phoneRaw, string countryId)
        {
            var (phone, digits, country, error) = NormalizePhone(c, phoneRaw, countryId);
            if (error != null)
            {
                return Fail("E0010", error);
            }
            var now = DateTime.UtcNow;
            var recent = c.State.Otps.Values.Count(o => o.Purpose == "phone" && o.Target == phone && o.SentOn > now.AddHours(-1));
            if (recent >= c.Settings.OtpMaxRequestsPerHour)
            {
                return Fail("E0073", "Too many code requests for this number. Please try again in an hour.");
            }
            var otp = NewOtp(c, "phone", phone);
            otp.CountryId = country;
            otp.Digits = digits;
            c.State.Send(phone, otp.Code, $"OTP for {phone}: {otp.Code}");
            return Ok(new Dictionary<string, object>
            {
                ["correlationId"] = otp.CorrelationId,
                ["phoneNumber"] = phone,
                ["countryId"] = country,
                ["mobileNo"] = digits
            });
        }

        private static object VerifyPhoneOtp(Call c, string phoneRaw, string correlationId, string code)
        {
            if (J.Empty(correlationId) || !c.State.Otps.TryGetValue(correlationId, out var otp) || otp.Purpose != "phone")
            {
                return Fail("E0070", "This code request was not found. Please ask for a new code.");
            }
            if (!J.Empty(phoneRaw))
            {
                var digits = new string(phoneRaw.Where(char.IsDigit).ToArray()).TrimStart('0');
                if (!new string(otp.Target.Where(char.IsDigit).ToArray()).EndsWith(digits, StringComparison.Ordinal))
                {
                    return Fail("E0070", "This code was not sent to that number.");
                }
            }
            var check = CheckOtp(c, otp, code);
            if (check != null)
            {
                return check;
            }
            var user = c.State.UserByPhone(otp.Target) ?? c.State.NewUser(otp.Target, otp.Digits, otp.CountryId, false, J.Str(c.Body, "deviceId"));
            return Ok(SignInResult(c, user, c.State.IssueTokens(user, correlationId)));
        }

        private static Otp NewOtp(Call c, string purpose, string target)
        {
            var now = DateTime.UtcNow;
            var otp = new Otp
            {
                CorrelationId = Guid.NewGuid().ToString("N"),
                Purpose = purpose,
                Target = target,
                Code = RentenorState.Digits(c.Settings.OtpLength),
                UserId = c.User?.Id,
                SentOn = now,
                Expires = now.AddMinutes(c.Settings.OtpMinutes)
            };
            c.State.Otps[otp.CorrelationId] = otp;
            return otp;
        }

        /// <summary>Null when the code is right; otherwise the error reply.</summary>
        private static object CheckOtp(Call c, Otp otp, string code)
        {
            if (otp.Used)
            {
                return Fail("E0070", "This code was already used. Please ask for a new code.");
            }
            if (otp.Expires < DateTime.UtcNow)
            {
                return Fail("E0071", "The code has expired. Please ask for a new code.");
            }
            if (otp.Attempts >= c.Settings.OtpMaxAttempts)
            {
                return Fail("E0072", "Too many wrong codes. Please ask for a new code.");
            }
            if (otp.Code != (code ?? string.Empty).Trim())
            {
                otp.Attempts++;
                return Fail("E0002", "The code you entered is incorrect.");
            }
            otp.Used = true;
            return null;
        }

        /// <summary>Phone as "+&lt;country code&gt;&lt;digits&gt;", checked against the country's length limits.</summary>
        public static (string Phone, string Digits, string CountryId, string Error) NormalizePhone(Call c, string raw, string countryId)
        {
            if (J.Empty(raw))
            {
                return (null, null, null, "Please enter your mobile number.");
            }
            var codes = c.Catalog.Reference("PhoneCode") ?? new JsonArray();
            var country = codes.FirstOrDefault(x => !J.Empty(countryId) && J.Str(x, "id") == countryId)
                ?? codes.FirstOrDefault(x => J.Num(x, "order") == 1) ?? codes.FirstOrDefault();
            var prefix = J.Str(country, "name") ?? string.Empty;
            var prefixDigits = new string(prefix.Where(char.IsDigit).ToArray());
            var digits = new string(raw.Where(char.IsDigit).ToArray());
            if (raw.Trim().StartsWith("+") && digits.StartsWith(prefixDigits, StringComparison.Ordinal))
            {
                digits = digits.Substring(prefixDigits.Length);
            }
            digits = digits.TrimStart('0');
            var min = (int)J.Num(country, "min", 7);
            var max = (int)J.Num(country, "max", 15);
            if (digits.Length < min || digits.Length > max)
            {
                var length = min == max ? min.ToString() : $"{min} to {max}";
                return (null, null, null, $"A mobile number for {J.Str(country, "description")} has {length} digits.");
            }
            return ("+" + prefixDigits + digits, digits, J.Str(country, "id"), null);
        }

        private static Dictionary<string, object> SignInResult(Call c, User user, Session session)
        {
            var crm = user.AccountCreated ? null : c.Catalog.CrmCustomers.FirstOrDefault(x => J.Str(x, "phoneNumber") == user.Phone);
            return new Dictionary<string, object>
            {
                ["correlationId"] = session.CorrelationId,
                ["accessToken"] = session.AccessToken,
                ["refreshToken"] = session.RefreshToken,
                ["isExistingUser"] = user.AccountCreated,
                ["isDefaultOrderTypeAdded"] = HasDefault(c, user),
                ["isPrepopulateData"] = crm != null,
                ["integrationCustomerInfo"] = crm == null ? null : new Dictionary<string, object>
                {
                    ["titleId"] = J.Str(crm, "titleId"),
                    ["firstName"] = J.Str(crm, "firstName"),
                    ["lastName"] = J.Str(crm, "lastName"),
                    ["email"] = J.Str(crm, "email")
                },
                ["userDefaults"] = Defaults(c, user)
            };
        }

        private static object RefreshToken(Call c)
        {
            var refresh = c.P("refreshToken");
            var session = J.Empty(refresh) ? null : c.State.Sessions.Values.FirstOrDefault(s => s.RefreshToken == refresh);
            if (session == null || session.RefreshExpires < DateTime.UtcNow || !c.State.Users.TryGetValue(session.UserId, out var user))
            {
                return Fail("E0080", "Your session has ended. Please sign in again.");
            }
            c.State.Sessions.Remove(session.AccessToken);
            var fresh = c.State.IssueTokens(user, session.CorrelationId);
            return Ok(new Dictionary<string, object> { ["accessToken"] = fresh.AccessToken, ["refreshToken"] = fresh.RefreshToken });
        }

        // ---------- defaults ----------

        public static string OrderTypeName(Call c, string id)
        {
            return J.Str((c.Catalog.Reference("OrderType") ?? new JsonArray()).FirstOrDefault(x => J.Str(x, "id") == id || J.Str(x, "name") == id), "name");
        }

        public static string OrderTypeId(Call c, string idOrName)
        {
            return J.Str((c.Catalog.Reference("OrderType") ?? new JsonArray()).FirstOrDefault(x => J.Str(x, "id") == idOrName || string.Equals(J.Str(x, "name"), idOrName, StringComparison.OrdinalIgnoreCase)), "id");
        }

        private static bool HasDefault(Call c, User user)
        {
            var name = OrderTypeName(c, user.DefaultOrderTypeId);
            return name == "Delivery" ? c.State.Addresses.ContainsKey(user.DefaultObjectId ?? string.Empty)
                : name == "Pickup" && c.Catalog.Outlet(user.DefaultObjectId) != null;
        }

        private static Dictionary<string, object> Defaults(Call c, User user)
        {
            Dictionary<string, object> orderType = null;
            if (HasDefault(c, user))
            {
                var name = OrderTypeName(c, user.DefaultOrderTypeId);
                orderType = new Dictionary<string, object>
                {
                    ["orderTypeId"] = user.DefaultOrderTypeId,
                    ["orderTypeName"] = name,
                    ["parentId"] = string.Empty,
                    ["objectId"] = user.DefaultObjectId,
                    ["name"] = name == "Pickup" ? c.Catalog.Outlet(user.DefaultObjectId).Name : J.Str(c.State.Addresses[user.DefaultObjectId], "label")
                };
            }
            return new Dictionary<string, object> { ["orderType"] = orderType, ["currency"] = c.Catalog.Currency.DeepClone() };
        }

        private static object DefaultInfo(Call c)
        {
            var type = c.P("orderTypeId") ?? c.P("orderTypeName") ?? c.P("orderType");
            if (!J.Empty(type))
            {
                var id = OrderTypeId(c, type);
                var name = OrderTypeName(c, id);
                var objectId = c.P("objectId") ?? (name == "Pickup" ? c.P("storeId") : c.P("deliveryAddressId"));
                if (name == "Delivery")
                {
                    if (J.Empty(objectId) || !c.State.AddressOwners.TryGetValue(objectId, out var owner) || owner != c.User.Id)
                    {
                        return Fail("E0030", "Please choose one of your saved delivery addresses.");
                    }
                }
                else if (name == "Pickup")
                {
                    var outlet = c.Catalog.Outlet(objectId);
                    if (outlet == null)
                    {
                        return Fail("E0031", "Please choose a pickup store.");
                    }
                    objectId = outlet.Id;
                }
                else
                {
                    return Fail("E0032", "Unknown order type " + type + ".");
                }
                c.User.DefaultOrderTypeId = id;
                c.User.DefaultObjectId = objectId;
            }
            var defaults = Defaults(c, c.User);
            defaults["isDefaultOrderTypeAdded"] = HasDefault(c, c.User);
            return Ok(defaults);
        }

        // ---------- account and profile ----------

        private static object CreateAccount(Call c)
        {
            if (c.User.IsGuest)
            {
                return Fail("E0093", "Guests cannot create an account. Please sign in with your mobile number.");
            }
            if (c.User.AccountCreated)
            {
                return Fail("E0091", "An account already exists for this mobile number.");
            }
            if (J.Empty(c.P("firstName")) || J.Empty(c.P("lastName")))
            {
                return Fail("E0094", "Please enter your first and last name.");
            }
            var error = ApplyProfile(c);
            if (error != null)
            {
                return error;
            }
            c.User.AccountCreated = true;
            c.State.Notify(c.User.Id, "Account", "Welcome", $"Welcome, {c.User.FirstName}!");
            var result = ProfileResult(c, c.User);
            result["isExistingUser"] = true;
            return Ok(result);
        }

        /// <summary>Empty attributes (or a "view" action): read the profile; otherwise update it.</summary>
        private static object Profile(Call c)
        {
            var action = J.Key(J.Str(c.Body, "action"));
            var fields = new[] { "titleId", "firstName", "lastName", "email", "birthday", "contactNumber" };
            var update = !action.Contains("view") && !action.Contains("get") && fields.Any(f => !J.Empty(c.P(f)));
            if (update)
            {
                if (c.User.IsGuest)
                {
                    return Fail("E0093", "Guests have no profile to update. Please sign in.");
                }
                var error = ApplyProfile(c);
                if (error != null)
                {
                    return error;
                }
            }
            var result = ProfileResult(c, c.User);
            if (!update)
            {
                c.User.ProfileViews++;
            }
            return Ok(result);
        }

        private static object ApplyProfile(Call c)
        {
            var email = c.P("email")?.Trim();
            if (!J.Empty(email))
            {
                if (!EmailPattern.IsMatch(email))
                {
                    return Fail("E0095", "Please enter a valid e-mail address.");
                }
                if (c.State.Users.Values.Any(u => u.Id != c.User.Id && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                {
                    return Fail("E0092", "This e-mail address is already in use.");
                }
                c.User.Email = email;
            }
            string Pick(string name, string old) => J.Empty(c.P(name)) ? old : c.P(name).Trim();
            c.User.TitleId = Pick("titleId", c.User.TitleId);
            c.User.FirstName = Pick("firstName", c.User.FirstName);
            c.User.LastName = Pick("lastName", c.User.LastName);
            c.User.Birthday = Pick("birthday", c.User.Birthday);
            c.User.ContactNumber = Pick("contactNumber", c.User.ContactNumber);
            return null;
        }

        public static Dictionary<string, object> ProfileResult(Call c, User user)
        {
            var member = c.State.MemberOf(user);
            var defaultCountry = J.Str((c.Catalog.Reference("PhoneCode") ?? new JsonArray()).FirstOrDefault(x => J.Num(x, "order") == 1), "id");
            var spent = c.State.Orders.Values.Where(o => o.UserId == user.Id && o.Status != "Pending" && o.Status != "Cancelled").Sum(o => o.Total);
            var premium = !user.IsGuest && spent >= c.Settings.PremiumCustomerSpend;
            return new Dictionary<string, object>
            {
                ["titleId"] = user.IsGuest ? string.Empty : user.TitleId,
                ["firstName"] = user.IsGuest ? "Guest" : user.FirstName,
                ["lastName"] = user.IsGuest ? string.Empty : user.LastName,
                ["email"] = user.IsGuest ? string.Empty : user.Email ?? string.Empty,
                ["phoneNumber"] = user.Phone ?? string.Empty,
                ["birthday"] = user.Birthday,
                ["contactNumber"] = user.ContactNumber,
                ["registrationStatus"] = new List<object>
                {
                    new Dictionary<string, object> { ["typeId"] = "1", ["type"] = "Nexus", ["status"] = member == null ? "No" : "Yes", ["phoneNumber"] = user.Phone, ["birthday"] = user.Birthday, ["contactNumber"] = user.ContactNumber },
                    new Dictionary<string, object> { ["typeId"] = "2", ["type"] = "Email", ["status"] = !J.Empty(user.Email) && user.Email == user.VerifiedEmail ? "Verified" : "NotVerified", ["phoneNumber"] = user.Phone, ["birthday"] = user.Birthday, ["contactNumber"] = user.ContactNumber }
                },
                ["isForeignNumber"] = !user.IsGuest && user.CountryId != defaultCountry,
                ["phoneNoCountryId"] = user.CountryId,
                ["phoneNoWithoutCCode"] = user.PhoneDigits,
                ["isPremiumCustomer"] = premium,
                ["isFirstLogin"] = premium && user.ProfileViews == 0,
                ["isFirstLoginForFullfilmentCenter"] = false
            };
        }

        private static object Device(Call c)
        {
            var deviceId = J.Str(c.Body, "deviceId");
            if (J.Empty(deviceId))
            {
                deviceId = "device-of-" + c.User.Id;
            }
            c.State.Devices[deviceId] = new JsonObject
            {
                ["deviceId"] = deviceId,
                ["deviceType"] = J.Str(c.Body, "deviceType"),
                ["userId"] = c.User.Id,
                ["isActive"] = J.Bool(J.Param(c.Body, "isActive"), null, true),
                ["applicationVersion"] = c.P("ApplicationVersion"),
                ["updatedOn"] = DateTime.UtcNow.ToString("s")
            };
            var count = c.State.Devices.Values.Count(d => J.Str(d, "userId") == c.User.Id && J.Bool(d, "isActive"));
            return Ok(new Dictionary<string, object> { ["deviceId"] = deviceId, ["isActive"] = J.Bool(c.State.Devices[deviceId], "isActive"), ["activeDevices"] = count });
        }

        /// <summary>No code: send one to the address. A code: check it against emailCorrelationId.</summary>
        private static object VerifyEmail(Call c)
        {
            var email = c.P("email")?.Trim();
            var code = c.P("otp");
            if (J.Empty(email) || !EmailPattern.IsMatch(email))
            {
                return Fail("E0095", "Please enter a valid e-mail address.");
            }
            if (c.State.Users.Values.Any(u => u.Id != c.User.Id && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
            {
                return Fail("E0092", "This e-mail address is already in use.");
            }
            if (J.Empty(code))
            {
                var otp = NewOtp(c, "email", email);
                c.State.Send(email, otp.Code, $"E-mail OTP for {email}: {otp.Code}");
                return Ok(new Dictionary<string, object> { ["email"] = email, ["emailCorrelationId"] = otp.CorrelationId });
            }
            var id = c.P("emailCorrelationId");
            if (J.Empty(id) || !c.State.Otps.TryGetValue(id, out var sent) || sent.Purpose != "email" || sent.UserId != c.User.Id
                || !string.Equals(sent.Target, email, StringComparison.OrdinalIgnoreCase))
            {
                return Fail("E0070", "This code request was not found. Please ask for a new code.");
            }
            var check = CheckOtp(c, sent, code);
            if (check != null)
            {
                return check;
            }
            c.User.VerifiedEmail = email;
            c.User.Email = email;
            return Ok(new Dictionary<string, object> { ["email"] = email, ["emailCorrelationId"] = id });
        }

        private static object DeleteUser(Call c)
        {
            c.State.RemoveUser(c.User);
            return Ok("Your account has been deleted.");
        }

        // ---------- delivery addresses ----------

        private static object DeliveryAddress(Call c)
        {
            var action = J.Key(J.Str(c.Body, "action"));
            var attributes = J.Get(c.Body, "attributes") as JsonObject;
            if (attributes == null || action.Contains("list") || action.Contains("get") || action.Contains("view"))
            {
                var mine = c.State.AddressOwners.Where(a => a.Value == c.User.Id).Select(a => c.State.Addresses[a.Key])
                    .Where(a => attributes == null || J.Bool(a, "isMe") == J.Bool(attributes, "isMe"))
                    .Select(a => AddressOut(c, a)).ToList();
                return Ok(mine);
            }
            var id = J.Str(attributes, "deliveryAddressId");
            var owned = !J.Empty(id) && c.State.AddressOwners.TryGetValue(id, out var owner) && owner == c.User.Id;
            if (action.Contains("delete") || action.Contains("remove"))
            {
                if (!owned)
                {
                    return Fail("E0040", "No such delivery address.");
                }
                c.State.Addresses.Remove(id);
                c.State.AddressOwners.Remove(id);
                return Ok(id);
            }
            var error = ValidateAddress(c, attributes);
            if (error != null)
            {
                return Fail("E0041", error);
            }
            if (!owned)
            {
                id = "A" + c.State.Next();
            }
            var stored = (JsonObject)attributes.DeepClone();
            stored["deliveryAddressId"] = id;
            if (J.Empty(J.Str(stored, "label")))
            {
                stored["label"] = J.Bool(stored, "isMe") ? "Home" : J.Str(stored, "recepientName");
            }
            var first = !c.State.AddressOwners.Values.Any(o => o == c.User.Id);
            c.State.Addresses[id] = stored;
            c.State.AddressOwners[id] = c.User.Id;
            if (J.Bool(attributes, "isDefault") || first || !HasDefault(c, c.User))
            {
                c.User.DefaultOrderTypeId = OrderTypeId(c, "Delivery");
                c.User.DefaultObjectId = id;
            }
            return Ok(AddressOut(c, stored));
        }

        private static string ValidateAddress(Call c, JsonObject a)
        {
            if (J.Empty(J.Str(a, "address1")) || J.Empty(J.Str(a, "address2")))
            {
                return "Please enter the house number and the street.";
            }
            JsonNode Find(string type, string id) => (c.Catalog.Reference(type) ?? new JsonArray()).FirstOrDefault(x => J.Str(x, "id") == id);
            var cityId = J.Str(a, "cityId");
            var suburbId = J.Str(a, "suburbId");
            if (!J.Empty(J.Str(a, "countryId")) && Find("Country", J.Str(a, "countryId")) == null)
            {
                return "Unknown country.";
            }
            if (!J.Empty(cityId) && Find("City", cityId) == null)
            {
                return "Unknown city.";
            }
            var suburb = J.Empty(suburbId) ? null : Find("Suburb", suburbId);
            if (!J.Empty(suburbId) && (suburb == null || (!J.Empty(cityId) && J.Str(suburb, "parentId") != cityId)))
            {
                return "The suburb is not in the chosen city.";
            }
            if (!J.Bool(a, "isMe") && (J.Empty(J.Str(a, "recepientName")) || J.Empty(J.Str(a, "contactNo"))))
            {
                return "Please enter the recipient's name and contact number.";
            }
            return null;
        }

        public static Dictionary<string, object> AddressOut(Call c, JsonObject stored)
        {
            var result = stored.ToDictionary(p => p.Key, p => (object)p.Value?.DeepClone());
            bool Active(string type, string id) => J.Empty(id) || J.Bool((c.Catalog.Reference(type) ?? new JsonArray()).FirstOrDefault(x => J.Str(x, "id") == id), "isActive");
            result["isLocationActive"] = Active("City", J.Str(stored, "cityId")) && Active("Suburb", J.Str(stored, "suburbId"));
            result["isDefault"] = OrderTypeName(c, c.User.DefaultOrderTypeId) == "Delivery" && c.User.DefaultObjectId == J.Str(stored, "deliveryAddressId");
            return result;
        }

        // ---------- loyalty registration, feedback, review ----------

        private static object NexusRegistration(Call c)
        {
            if (c.User.IsGuest)
            {
                return Fail("E0121", "Please sign in to join Nexus.");
            }
            var existing = c.State.MemberOf(c.User);
            if (existing != null)
            {
                return Fail("E0120", $"You are already a Nexus member (card {existing.CardNo}).");
            }
            var nic = c.P("nic") ?? c.P("custNIC") ?? c.P("NIC");
            var member = c.State.Register(c.User, nic);
            var fullName = (c.P("fullName") ?? string.Empty).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            member.FirstName = c.P("firstName") ?? (fullName.Length > 0 ? fullName[0] : member.FirstName);
            member.LastName = c.P("lastName") ?? (fullName.Length > 1 ? fullName[1] : member.LastName);
            member.Email = c.P("email") ?? member.Email;
            // The app reads the result as a message (CommonResponseModel.result is a string).
            return Ok($"Welcome to Nexus! Your card number is {member.CardNo}.");
        }

        private static object Feedback(Call c)
        {
            var typeId = c.P("typeId");
            var categoryId = c.P("categoryId");
            var message = c.P("message");
            var type = (c.Catalog.Reference("FeedbackType") ?? new JsonArray()).FirstOrDefault(x => J.Str(x, "id") == typeId);
            if (type == null)
            {
                return Fail("E0050", "Please choose whether this is a compliment or a complaint.");
            }
            var category = (c.Catalog.Reference("FeedbackCategory") ?? new JsonArray()).FirstOrDefault(x => J.Str(x, "id") == categoryId && J.Str(x, "parentId") == typeId);
            if (category == null)
            {
                return Fail("E0051", "Please choose a category for your " + J.Str(type, "name").ToLowerInvariant() + ".");
            }
            if (J.Empty(message))
            {
                return Fail("E0052", "Please enter your message.");
            }
            var email = c.P("email");
            if (!J.Empty(email) && !EmailPattern.IsMatch(email.Trim()))
            {
                return Fail("E0095", "Please enter a valid e-mail address.");
            }
            var reference = "FB" + c.State.Next();
            var entry = (JsonObject)(J.Get(c.Body, "attributes")?.DeepClone() ?? new JsonObject());
            entry["reference"] = reference;
            entry["userId"] = c.User.Id;
            c.State.Feedback.Add(entry);
            var name = c.P("firstName") ?? c.User.FirstName ?? "customer";
            return Ok(new Dictionary<string, object>
            {
                ["statusMessage"] = $"Thank you, {name}. Your {J.Str(type, "name").ToLowerInvariant()} about {J.Str(category, "name")} was received (reference {reference})."
            });
        }

        private static object Review(Call c)
        {
            var ratings = J.Arr(J.Param(c.Body, "ratings"));
            if (ratings.Count == 0)
            {
                return Fail("E0060", "Please rate your order.");
            }
            foreach (var rating in ratings)
            {
                var type = J.Str(rating, "type");
                var rate = J.Num(rating, "rate");
                if (type == "generalComment")
                {
                    continue;
                }
                if (rate < 1 || rate > 5)
                {
                    return Fail("E0061", "Ratings go from 1 to 5.");
                }
                var orderNo = J.Str(rating, "orderNo");
                if (type == "service")
                {
                    if (J.Empty(orderNo) || !c.State.Orders.TryGetValue(orderNo, out var order) || order.UserId != c.User.Id)
                    {
                        return Fail("E0062", "That order was not found.");
                    }
                    if (order.Reviewed)
                    {
                        return Fail("E0063", $"Order {orderNo} was already reviewed.");
                    }
                }
            }
            foreach (var rating in ratings)
            {
                var orderNo = J.Str(rating, "orderNo");
                if (J.Str(rating, "type") == "service" && c.State.Orders.TryGetValue(orderNo ?? string.Empty, out var order))
                {
                    order.Reviewed = true;
                }
                var entry = (JsonObject)rating.DeepClone();
                entry["userId"] = c.User.Id;
                c.State.Reviews.Add(entry);
            }
            return Ok(new Dictionary<string, object> { ["reviewCount"] = c.State.Reviews.Count(r => J.Str(r, "userId") == c.User.Id) });
        }
    }
}
