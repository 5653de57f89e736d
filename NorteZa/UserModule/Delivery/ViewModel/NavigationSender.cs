/*
 * Six values numbered 0 to 5 in declaration order, so reordering them changes their numbers.
 */
namespace NorteZa.UserModule.Delivery.ViewModel
{
    public enum NavigationSender
    {
        ChangeDeliveryAddAddress,
        ChangeDeliveryEditAddress,
        SetupDeliveryInfo,
        Profile,
        AddNewAddress,
        SetupDeliveryMap,
    }
}
