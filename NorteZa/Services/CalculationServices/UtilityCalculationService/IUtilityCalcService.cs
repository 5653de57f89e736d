/*
 * Contract reducing a list of UtilityPaymentPaymentItemModel to a single double total.
 */
using NorteZa.UtilityModule.Model;
using System.Collections.Generic;

namespace NorteZa.Services.CalculationServices.UtilityCalculationService
{
    public interface IUtilityCalcService
    {
        double CalculateUtilityTotal(List<UtilityPaymentPaymentItemModel> list);
    }
}
