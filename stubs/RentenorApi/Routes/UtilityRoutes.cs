// Stand-in for the shop's back end (Rentenor API): utility bill payment routes (initial data,
// account check, commission, templates, checkout into a payment batch, payment confirmation and
// transactions). Billers and their rules come from catalog.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using static RentenorApi.RentenorServer;

namespace RentenorApi
{
    public static class UtilityRoutes
    {
        public static void Map(WebApplication app)
        {
            Post(app, "utilitiy-payments-service/getinitialutilitydata", true, InitialData);
            Post(app, "utilitiy-payments-service/validateaccount", true, ValidateAccount);
            Post(app, "utilitiy-payments-service/commission", true, Commission);
            Post(app, "utilitiy-payments-service/utilitytemplates", true, Templates);
            Post(app, "utilitiy-payments-service/checkout", true, Checkout);
            Post(app, "utilitiy-payments-service/makepayment", true, MakePayment);
            Post(app, "utilitiy-payments-service/transactions", true, Transactions);
        }

        private static object InitialData(Call c)
        {
            return Ok(new Dictionary<string, object>
            {
                ["paymentCategories"] = c.Catalog.PaymentCategories.Select(x =>
                {
                    var o = x.DeepClone();
                    o["imageUrl"] = c.Img(J.Str(o, "imageUrl"));
                    return o;
                }).ToList(),
                ["paymentModes"] = c.Catalog.PaymentModes.Select(m => new Dictionary<string, object>
                {
                    ["id"] = m.Id,
                    ["name"] = m.Name,
                    ["imageUrl"] = c.Img(m.ImageUrl),
                    ["categoryId"] = m.CategoryId,
                    ["isDonationCard"] = m.IsDonationCard,
                    ["donationValue"] = m.DonationValue
                }).ToList(),
                ["paymentModeDetails"] = c.Catalog.PaymentModeDetails.Select(d => new Dictionary<string, object>
                {
                    ["id"] = d.Id,
                    ["paymentModeId"] = d.PaymentModeId,
                    ["name"] = d.Name,
                    ["displayMessage"] = d.DisplayMessage,
                    ["isRegexEnabled"] = d.IsRegexEnabled,
                    ["regexPattern"] = d.RegexPattern,
                    ["minAmount"] = d.MinAmount,
                    ["maxAmount"] = d.MaxAmount
                }).ToList()
            });
        }

        private static UtilityModeDetail DetailOfMode(Call c, int modeId)
        {
            return c.Catalog.PaymentModeDetails.FirstOrDefault(d => d.PaymentModeId == modeId);
        }

        /// <summary>The account number with spaces and dashes taken out; null when the biller's pattern rejects it.</summary>
        private static string CheckAccount(UtilityModeDetail detail, string account)
        {
            var clean = Regex.Replace(account ?? string.Empty, @"[\s-]", string.Empty);
            if (clean.Length == 0 || (detail.IsRegexEnabled && !Regex.IsMatch(clean, detail.RegexPattern ?? ".*")))
            {
                return null;
            }
            return clean;
        }

        private static (double Card, double Service) Commissions(Call c, int modeId, double amount)
        {
            var mode = c.Catalog.PaymentModes.FirstOrDefault(m => m.Id == modeId);
            return mode == null ? (0, 0) : (Math.Round(amount * mode.CardCommissionPercent / 100, 2), mode.ServiceCommission);
        }

        private static object ValidateAccount(Call c)
        {
            var detailId = (int)J.Num(c.Body, "paymentModeDetailId");
            var detail = c.Catalog.PaymentModeDetails.FirstOrDefault(d => d.Id == detailId);
            var account = J.Str(c.Body, "accountNumber");
            if (detail == null)
            {
                return FailList("U001", "Unknown biller.");
            }
            var clean = CheckAccount(detail, account);
            var mode = c.Catalog.PaymentModes.FirstOrDefault(m => m.Id == detail.PaymentModeId);
            if (clean == null)
            {
                var message = $"{account} is not a valid {detail.Name} for {mode?.Name}. {detail.DisplayMessage}".Trim();
                return FailList("U002", message, new Dictionary<string, object> { ["valid"] = false, ["messgae"] = message, ["accountNumber"] = account });
            }
            if (detail.Accounts?.Count > 0 && !detail.Accounts.Contains(clean))
            {
                var message = $"{mode?.Name} has no account {clean}.";
                return FailList("U007", message, new Dictionary<string, object> { ["valid"] = false, ["messgae"] = message, ["accountNumber"] = account });
            }
            return new Dictionary<string, object>
            {
                ["isSuccess"] = true,
                ["statusMessage"] = "Account verified.",
                ["error"] = null,
                ["result"] = new Dictionary<string, object> { ["valid"] = true, ["messgae"] = $"{detail.Name} verified for {mode?.Name}.", ["accountNumber"] = clean }
            };
        }

        private static object Commission(Call c)
        {
            var modeId = (int)J.PNum(c.Body, "paymentModeId", J.PNum(c.Body, "utilityPaymentModeID"));
            var amount = J.PNum(c.Body, "amount");
            var mode = c.Catalog.PaymentModes.FirstOrDefault(m => m.Id == modeId);
            if (mode == null)
            {
                return FailList("U001", "Unknown biller.");
            }
            var detail = DetailOfMode(c, modeId);
            if (detail != null && (amount < detail.MinAmount || amount > detail.MaxAmount))
            {
                return FailList("U003", $"The amount for {mode.Name} must be between {J.Money(detail.MinAmount)} and {J.Money(detail.MaxAmount)}.");
            }
            var (card, service) = Commissions(c, modeId, amount);
            return new Dictionary<string, object>
            {
                ["isSuccess"] = true,
                ["statusMessage"] = null,
                ["error"] = null,
                ["result"] = new Dictionary<string, object>
                {
                    ["paymentModeId"] = modeId,
                    ["amount"] = amount,
                    ["cardCommission"] = card,
                    ["serviceCommission"] = service,
                    ["totalAmount"] = Math.Round(amount + card + service, 2)
                }
            };
        }

        private static Dictionary<string, object> TemplateOut(Call c, UtilityTemplate t)
        {
            var detail = c.Catalog.PaymentModeDetails.FirstOrDefault(d => d.Id == t.DetailId);
            var mode = c.Catalog.PaymentModes.FirstOrDefault(m => m.Id == detail?.PaymentModeId);
            var (card, service) = Commissions(c, mode?.Id ?? 0, t.LastAmount);
            return new Dictionary<string, object>
            {
                ["templateId"] = t.Id,
                ["customerID"] = c.User.Number,
                ["referenceNumber"] = t.ReferenceNumber,
                ["utilityPaymentCategoryID"] = int.TryParse(mode?.CategoryId, out var cat) ? cat : 0,
                ["utilityPaymentModeID"] = mode?.Id ?? 0,
                ["utilityPaymentModeDetailID"] = t.DetailId,
                ["nickName"] = t.NickName,
                ["amount"] = t.LastAmount,
                ["utilityPaymentModeName"] = mode?.Name,
                ["imageURL"] = c.Img(mode?.ImageUrl),
                ["isActive"] = t.IsActive,
                ["cardCommission"] = card,
                ["serviceCommission"] = service
            };
        }

        /// <summary>
        /// A list action (or no attributes) lists the templates. Otherwise each attribute saves a
        /// template: templateId 0 adds one (the reply lists the saved templates, as the add-payment
        /// page reads it), a known id updates it or, with isActive false, removes it (the reply's
        /// result is then a message, as the template pages read it).
        /// </summary>
        private static object Templates(Call c)
        {
            var action = J.Key(J.Str(c.Body, "action"));
            var attributes = J.Arr(c.Body, "attributes");
            if (attributes.Count == 0 || action.Contains("list") || action.Contains("get") || action.Contains("view"))
            {
                var list = c.State.Templates.Where(t => t.UserId == c.User.Id && t.IsActive).Select(t => TemplateOut(c, t)).ToList();
                return new Dictionary<string, object> { ["isSuccess"] = true, ["statusMessage"] = $"{list.Count} templates.", ["error"] = null, ["result"] = list };
            }
            var onlyNew = attributes.All(a => J.Num(a, "templateId") == 0);
            var saved = new List<UtilityTemplate>();
            foreach (var a in attributes)
            {
                var id = (int)J.Num(a, "templateId");
                var detail = c.Catalog.PaymentModeDetails.FirstOrDefault(d => d.Id == (int)J.Num(a, "utilityPaymentModeDetailId"));
                if (id == 0)
                {
                    if (detail == null)
                    {
                        return TemplateFail(onlyNew, "Unknown biller.");
                    }
                    var reference = CheckAccount(detail, J.Str(a, "referenceNumber"));
                    if (reference == null)
                    {
                        return TemplateFail(onlyNew, $"{J.Str(a, "referenceNumber")} is not a valid {detail.Name}.");
                    }
                    var same = c.State.Templates.FirstOrDefault(t => t.UserId == c.User.Id && t.DetailId == detail.Id && t.ReferenceNumber == reference);
                    if (same != null && same.IsActive)
                    {
                        return TemplateFail(onlyNew, $"A template for {reference} already exists.");
                    }
                    same ??= new UtilityTemplate { Id = c.State.Next(), UserId = c.User.Id, DetailId = detail.Id, ReferenceNumber = reference };
                    if (!c.State.Templates.Contains(same))
                    {
                        c.State.Templates.Add(same);
                    }
                    same.NickName = J.Str(a, "nickName") ?? reference;
                    same.IsActive = true;
                    saved.Add(same);
                    continue;
                }
                var existing = c.State.Templates.FirstOrDefault(t => t.Id == id && t.UserId == c.User.Id);
                if (existing == null)
                {
                    return TemplateFail(onlyNew, $"Template {id} was not found.");
                }
                existing.IsActive = J.Bool(a, "isActive");
                existing.NickName = J.Str(a, "nickName") ?? existing.NickName;
                if (detail != null && CheckAccount(detail, J.Str(a, "referenceNumber")) is string changed)
                {
                    existing.DetailId = detail.Id;
                    existing.ReferenceNumber = changed;
                }
                saved.Add(existing);
            }
            if (onlyNew)
            {
                return new Dictionary<string, object>
                {
                    ["isSuccess"] = true,
                    ["statusMessage"] = $"{saved.Count} template(s) saved.",
                    ["error"] = null,
                    ["result"] = new List<object> { saved.Select(t => TemplateOut(c, t)).ToList() }
                };
            }
            var removed = saved.Count(t => !t.IsActive);
            return Ok($"{saved.Count - removed} template(s) updated, {removed} removed.");
        }

        private static object TemplateFail(bool listShape, string message)
        {
            return listShape ? FailList("U004", message) : Fail("U004", message);
        }

        /// <summary>Checks every bill and its stated commissions and opens an unpaid payment batch.</summary>
        private static object Checkout(Call c)
        {
            var items = J.Arr(c.Body, "paymentItems");
            if (items.Count == 0)
            {
                return FailList("U005", "There are no bills to pay.");
            }
            var batch = new UtilityBatch { BatchNo = "UP" + c.State.Next() + RentenorState.Digits(3), UserId = c.User.Id, CreatedOn = DateTime.Now, PaymentOption = J.Bool(c.Body, "IsDonation") ? "Donation card" : "Card" };
            foreach (var item in items)
            {
                var modeId = (int)J.Num(item, "paymentModeId");
                var mode = c.Catalog.PaymentModes.FirstOrDefault(m => m.Id == modeId);
                var detail = DetailOfMode(c, modeId);
                if (mode == null || detail == null)
                {
                    return FailList("U001", "Unknown biller.");
                }
                var amount = J.Num(item, "amount");
                if (amount < detail.MinAmount || amount > detail.MaxAmount)
                {
                    return FailList("U003", $"The amount for {mode.Name} must be between {J.Money(detail.MinAmount)} and {J.Money(detail.MaxAmount)}.");
                }
                var account = CheckAccount(detail, J.Str(item, "accountNumber"));
                if (account == null)
                {
                    return FailList("U002", $"{J.Str(item, "accountNumber")} is not a valid {detail.Name} for {mode.Name}.");
                }
                var (card, service) = Commissions(c, modeId, amount);
                // The fees the app shows and states must be the ones the commission route gives.
                if (Math.Abs(J.Num(item, "cardCommision") - card) > 0.005 || Math.Abs(J.Num(item, "serviceCommission") - service) > 0.005)
                {
                    return FailList("U008", $"The fees for {mode.Name} are {J.Money(card)} and {J.Money(service)}. Please review your payments.");
                }
                batch.Lines.Add(new UtilityLine { PaymentId = c.State.Next(), ModeId = modeId, AccountNumber = account, Amount = amount, CardCommission = card, ServiceCommission = service });
            }
            c.State.Batches[batch.BatchNo] = batch;
            c.State.Payments[batch.BatchNo] = new Payment { Id = batch.BatchNo, Kind = "utility", UserId = c.User.Id, Amount = batch.Total };
            return new Dictionary<string, object>
            {
                ["isSuccess"] = true,
                ["statusMessage"] = $"Payment {batch.BatchNo} of {J.Money(batch.Total)} is ready to be paid.",
                ["result"] = batch.BatchNo,
                ["error"] = null
            };
        }

        /// <summary>The batch succeeds only when the gateway (the test route) marked it paid.</summary>
        private static object MakePayment(Call c)
        {
            var no = J.Str(c.Body, "paymentBatchNo");
            if (J.Empty(no) || !c.State.Batches.TryGetValue(no, out var batch) || batch.UserId != c.User.Id)
            {
                return new Dictionary<string, object> { ["isSuccess"] = false, ["statusMessage"] = "That payment was not found." };
            }
            var payment = c.State.Payments[no];
            if (payment.Status != "Paid")
            {
                return new Dictionary<string, object> { ["isSuccess"] = false, ["statusMessage"] = "The card payment was not received." };
            }
            c.State.Settle(payment);
            foreach (var line in batch.Lines)
            {
                foreach (var t in c.State.Templates.Where(t => t.UserId == c.User.Id && t.ReferenceNumber == line.AccountNumber))
                {
                    t.LastAmount = line.Amount;
                }
            }
            return new Dictionary<string, object> { ["isSuccess"] = true, ["statusMessage"] = $"Payment {no} was successful." };
        }

        private static string StatusName(UtilityBatch b) => b.Status == "Success" ? "Success" : "Pending";

        /// <summary>A reference number asks for one batch's details; otherwise the lines paid between the two dates.</summary>
        private static object Transactions(Call c)
        {
            var reference = c.P("referenceNo");
            string ModeName(int id) => c.Catalog.PaymentModes.FirstOrDefault(m => m.Id == id)?.Name;
            if (!J.Empty(reference))
            {
                if (!c.State.Batches.TryGetValue(reference, out var batch) || batch.UserId != c.User.Id)
                {
                    return FailList("U006", "That payment was not found.");
                }
                return new Dictionary<string, object>
                {
                    ["isSuccess"] = true,
                    ["statusMessage"] = StatusName(batch),
                    ["error"] = null,
                    ["result"] = new Dictionary<string, object>
                    {
                        ["paymentDate"] = batch.CreatedOn,
                        ["paymentBatchNo"] = batch.BatchNo,
                        ["paymentOption"] = batch.PaymentOption,
                        ["totalAmount"] = batch.Total,
                        ["paymentDetails"] = batch.Lines.Select(l => new Dictionary<string, object>
                        {
                            ["paymentNo"] = l.PaymentId.ToString(),
                            ["paymentModeName"] = ModeName(l.ModeId),
                            ["accountNumber"] = l.AccountNumber,
                            ["commission1"] = l.ServiceCommission,
                            ["commission2"] = l.CardCommission,
                            ["payment"] = l.Amount,
                            ["lineTotal"] = l.LineTotal
                        }).ToList()
                    }
                };
            }
            var from = (J.Date(J.Param(c.Body, "fromDate")) ?? DateTime.MinValue).Date;
            var to = J.Date(J.Param(c.Body, "toDate")) ?? DateTime.MaxValue.AddDays(-2);
            var rows = c.State.Batches.Values
                .Where(b => b.UserId == c.User.Id && b.CreatedOn.Date >= from && b.CreatedOn.Date <= to.Date)
                .OrderByDescending(b => b.CreatedOn)
                .SelectMany(b => b.Lines.Select(l => new Dictionary<string, object>
                {
                    ["utilityPaymentId"] = l.PaymentId,
                    ["transactionNumber"] = b.BatchNo,
                    ["accountNumber"] = l.AccountNumber,
                    ["templateName"] = c.State.Templates.FirstOrDefault(t => t.UserId == c.User.Id && t.ReferenceNumber == l.AccountNumber && t.IsActive)?.NickName ?? ModeName(l.ModeId),
                    ["amount"] = l.LineTotal,
                    ["paymentDate"] = b.CreatedOn,
                    ["statusId"] = b.Status == "Success" ? 1 : 0,
                    ["status"] = StatusName(b)
                })).ToList();
            return new Dictionary<string, object> { ["isSuccess"] = true, ["statusMessage"] = $"{rows.Count} transactions.", ["error"] = null, ["result"] = rows };
        }
    }
}
