/*
 * Binds a product catalog view model to the page and, when the banner is tapped, shrinks and fades
 * it out together, then hides it.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace NorteZa
{
    public partial class ProductsGridVariantPage : ContentPage
    {
        public ProductsGridVariantPage()
        {
            InitializeComponent();
            // Passes the runtime type name plus ".xaml", here "ProductsGridVariantPage.xaml", so a
            // subclass would pass its own name.
            BindingContext = new ProductsCatalogViewModel($"{this.GetType().Name}.xaml");
        }

        private async void OnBannerTapped(object sender, EventArgs e)
        {
            // The cast throws if the handler is attached to a sender that is not a VisualElement.
            var tappedView = (VisualElement)sender;

            // Fade out and scale down the banner
            await Task.WhenAll(
                tappedView.FadeTo(0, 250, Easing.CubicIn),
                tappedView.ScaleTo(0, 250, Easing.CubicInOut)
            );

            // Hide the banner after animation
            tappedView.IsVisible = false;
        }
    }
}
