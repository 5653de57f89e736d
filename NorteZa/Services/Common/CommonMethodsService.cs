using NorteZa.AvailabilityChecker.Model;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers.Settings;
using NorteZa.Services.LocalizationService;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorteZa.Services.Common
{
    /// <summary>
    /// Small text and number helpers the screens share. Prices are shown as
    /// "{currency}. {amount:N2}" in the current culture, e.g. "Rs. 1,250.00".
    /// </summary>
    public class CommonMethodsService : ICommonMethodsService
    {
        /// <summary>
        /// Labels of the 1 to 5 star ratings.
        /// </summary>
        static readonly string[] RatingLabels = { "Poor", "Fair", "Good", "Very Good", "Excellent" };

        readonly ILocalizationService localizationService;

        public CommonMethodsService(ILocalizationService localizationService)
        {
            this.localizationService = localizationService;
        }

        /// <summary>
        /// The number of a display price: "Rs. 1,250.00" gives "1250.00"; null gives "".
        /// </summary>
        public string ExtractPrice(string priceString)
        {
            return priceString.ExtractPrice();
        }

        /// <summary>
        /// 1 "Poor", 2 "Fair", 3 "Good", 4 "Very Good", 5 "Excellent"; anything else "".
        /// </summary>
        public string GetRatingString(int rating)
        {
            return rating >= 1 && rating <= RatingLabels.Length ? RatingLabels[rating - 1] : string.Empty;
        }

        /// <summary>
        /// The resource text for a key, or the text itself when it is no key.
        /// </summary>
        public string GetTranslation(string text)
        {
            return localizationService.GetTranslationFromResource(text) ?? text;
        }

        /// <summary>
        /// Blank or unreadable text gives 0.
        /// </summary>
        public double GetValueDouble(string value)
        {
            return value.GetValueDouble();
        }

        /// <summary>
        /// The unit as shown after a quantity, in lower case ("KG" gives "kg"); items sold by
        /// count ("NO") and a blank unit give "".
        /// </summary>
        public string GetUnit(string baseUnit)
        {
            if (string.IsNullOrWhiteSpace(baseUnit) || baseUnit.Trim() == "NO")
            {
                return string.Empty;
            }
            return baseUnit.Trim().ToLowerInvariant();
        }

        /// <summary>
        /// True when there are error items and every one is a price change.
        /// </summary>
        public bool IsOnlyPriceChangedItems(List<ErrorItems> errorItems)
        {
            return errorItems != null && errorItems.Count > 0
                && errorItems.All(item => item?.ExceptionType == ExTypes.PriceChange);
        }

        /// <summary>
        /// The substitute search shows for limited stock (2) and out of stock (3), the states that
        /// come with similar products; not for in stock (1).
        /// </summary>
        public bool ShowSearchSubstituteIcon(int status)
        {
            return status == 2 || status == 3;
        }

        /// <summary>
        /// True when the text holds anything but letters, digits and spaces.
        /// </summary>
        public bool HasSpecialCharacter(string text)
        {
            return !string.IsNullOrEmpty(text) && text.Any(c => !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c));
        }

        /// <summary>
        /// Leading and trailing spaces removed; null gives "".
        /// </summary>
        public string GetTrimmedString(string text)
        {
            return text?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// "Rs. 250.00" for an item sold by count (no base quantity), "Rs. 250.00 / 500 g" for one
        /// priced per base quantity and unit.
        /// </summary>
        public string GetItemDescriptionWithMeasurements(string currency, double pricePerUnit, double? baseQuantity, string unit)
        {
            var price = Money(currency, pricePerUnit);
            if (!baseQuantity.HasValue)
            {
                return price;
            }
            var measure = baseQuantity.Value.ToString("0.###", CultureInfo.CurrentCulture);
            return string.IsNullOrEmpty(unit) ? $"{price} / {measure}" : $"{price} / {measure} {unit}";
        }

        /// <summary>
        /// "Now Rs. 200.00, was Rs. 250.00": the promoted price is the price less the saving.
        /// </summary>
        public string GetPromoDescription(AvailabilityCheckStoreProductModel product, AvailabilityProductPromotionResultModel promotion)
        {
            if (promotion == null)
            {
                return string.Empty;
            }
            var currency = product?.Currency;
            return $"Now {Money(currency, promotion.Price - promotion.SavePrice)}, was {Money(currency, promotion.Price)}";
        }

        /// <summary>
        /// Product carries no price or promotion fields yet, so there is no discount to describe.
        /// </summary>
        public string GetProductDiscountString(Product product)
        {
            return string.Empty;
        }

        /// <summary>
        /// Reads the limits of an order-limit error. Each additional info entry is either
        /// "name:value" (a name containing "max" sets maxQty, one containing "min" sets minQty, as
        /// in "maxPerOrder:5") or a bare number (the first is the maximum, the second the minimum).
        /// What is not given is 0.
        /// </summary>
        public void ExtractQuantitiesFromErrorItem(ErrorItems errorItem, out double maxQty, out double minQty)
        {
            maxQty = 0;
            minQty = 0;
            var bare = 0;
            foreach (var info in errorItem?.AdditionalInfo ?? new List<string>())
            {
                if (string.IsNullOrWhiteSpace(info))
                {
                    continue;
                }
                var colon = info.IndexOf(':');
                if (colon < 0)
                {
                    if (bare++ == 0)
                    {
                        maxQty = Number(info);
                    }
                    else
                    {
                        minQty = Number(info);
                    }
                    continue;
                }
                var name = info.Substring(0, colon);
                var value = Number(info.Substring(colon + 1));
                if (name.IndexOf("max", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    maxQty = value;
                }
                else if (name.IndexOf("min", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    minQty = value;
                }
            }
        }

        static string Money(string currency, double amount)
        {
            var text = amount.ToString("N2", CultureInfo.CurrentCulture);
            return string.IsNullOrWhiteSpace(currency) ? text : $"{currency.Trim().TrimEnd('.')}. {text}";
        }

        /// <summary>
        /// Numbers in additional info are sent culture-free ("2.5"); anything else reads as 0.
        /// </summary>
        static double Number(string text)
        {
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }
    }
}
