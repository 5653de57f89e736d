using NorteZa.Helpers.DIBaseViewModel;
namespace NorteZa.ShopingCart.ViewModel
{
    public class ShoppingCartViewModel : BaseViewModel
    {
    }
}
