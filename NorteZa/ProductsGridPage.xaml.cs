/*
 * Builds a page bound to a catalog view model named after its own XAML file, and animates a tapped
 * banner out before hiding it.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsGridPage : ContentPage
    {
        public ProductsGridPage()
        {
            InitializeComponent();
            // The name is taken from the runtime type, so this page passes
            // "ProductsGridPage.xaml".
            this.BindingContext = new ProductsCatalogViewModel(this.GetType().Name + ".xaml");
        }

        async void OnBannerTapped(object sender, EventArgs e)
        {
            VisualElement banner = (VisualElement)sender;
            // Fade and shrink run together over 250 ms, and the banner is hidden only after both
            // finish.
            await Task.WhenAll(
                banner.FadeTo(0, 250, Easing.CubicIn),
                banner.ScaleTo(0, 250, Easing.CubicInOut));
            banner.IsVisible = false;
              
        }



    }

}
