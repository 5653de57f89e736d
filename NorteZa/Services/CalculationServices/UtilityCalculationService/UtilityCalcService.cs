using NorteZa.UtilityModule.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorteZa.Services.CalculationServices.UtilityCalculationService
{
    /// <summary>
    /// The amount a utility payment checkout charges.
    /// </summary>
    public class UtilityCalcService : IUtilityCalcService
    {
        /// <summary>
        /// Each bill's amount plus its card and service commissions, summed and rounded to cents;
        /// a null or empty list gives 0.
        /// </summary>
        public double CalculateUtilityTotal(List<UtilityPaymentPaymentItemModel> list)
        {
            if (list == null)
            {
                return 0;
            }
            var total = list.Where(item => item != null).Sum(item => item.amount + item.cardCommision + item.serviceCommission);
            return Math.Round(total, 2, MidpointRounding.AwayFromZero);
        }
    }
}
