/*
 * Country select contexts, numbered 0 to 2 in declared order.
 */
namespace NorteZa.PartialViews.Popups.CountryPickupPopups
{
    public enum CountrySelectViewModelEnum
    {
        Pickup,
        SignIn,
        SetupDeliveryInfoDetailRecipient
    }
}
