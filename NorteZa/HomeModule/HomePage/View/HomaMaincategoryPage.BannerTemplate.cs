/*
 * Builds the carousel template for discounted banners, where each item is a cached image loaded
 * from the item's mobileAppImageURL that, when tapped, runs the page view model's
 * CarouselImageTapCommand with that item.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace NorteZa.HomeModule.HomePage.View
{
    public partial class HomaMaincategoryPage : ContentPage
    {
        #region Private Methods

        private DataTemplate CreateDiscountedCarouselItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage()
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Center
                };
                image.SetBinding(CachedImage.SourceProperty, "mobileAppImageURL");

                var tapGesture = new TapGestureRecognizer();
                // Binding to currentPage makes the command resolve on the page's BindingContext
                // rather than on the banner item itself.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CarouselImageTapCommand", source: currentPage));
                // The "." path passes the whole bound banner item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(tapGesture);
                return image;
            });
        }

        #endregion
    }
}
