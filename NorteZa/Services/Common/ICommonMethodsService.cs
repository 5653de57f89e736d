/*
 * Shared helper contract for parsing prices and numbers, translating text, building product,
 * promotion and rating strings, and checking error items, status codes and special characters.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Order.Model;
using System.Collections.Generic;

namespace NorteZa.Services.Common
{
    public interface ICommonMethodsService
    {
        string ExtractPrice(string priceString);
        string GetRatingString(int rating);
        string GetTranslation(string text);
        double GetValueDouble(string value);
        string GetUnit(string baseUnit);
        bool IsOnlyPriceChangedItems(List<ErrorItems> errorItems);
        bool ShowSearchSubstituteIcon(int status);
        bool HasSpecialCharacter(string text);
        string GetTrimmedString(string text);
        /// <summary>
        /// Because baseQuantity is nullable, implementations have to handle a missing base
        /// quantity.
        /// </summary>
        string GetItemDescriptionWithMeasurements(string currency, double pricePerUnit, double? baseQuantity, string unit);
        string GetPromoDescription(AvailabilityCheckStoreProductModel product, AvailabilityProductPromotionResultModel promotion);
        string GetProductDiscountString(Product product);
        /// <summary>
        /// Any implementation must assign both out values before it returns.
        /// </summary>
        void ExtractQuantitiesFromErrorItem(ErrorItems errorItem, out double maxQty, out double minQty);
    }
}
