/*
 * Weight contract covering quantity from minimum, slab and click count, the reverse click count,
 * and a liquor variant.
 */
namespace NorteZa.Services.CalculationServices.WeightCalculationService
{
    public interface IWeightCalcService
    {
        double WeightCalculation(double minimumQty, double slabValue, double clickCount);
        double ItemClickCount(double purchaseQty, double minimumQty, double slabValue);
        double LiquorCalculation(double liquorSize, double clickCount);
    }
}
