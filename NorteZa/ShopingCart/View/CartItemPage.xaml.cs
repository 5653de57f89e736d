/*
 * Code-behind for a page whose constructor only loads its XAML-compiled layout and adds no
 * behavior.
 */
using NorteZa.Services;
using NorteZa.ShopingCart.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.ShopingCart.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartItemPage : ContentPage
    {
        public CartItemPage()
        {
            // Builds the XAML-declared controls, so named elements are unusable before this call.
            InitializeComponent ();
        }
    }
}
