/*
 * Builds the item template for the campaign page's brand list, where each item is a tappable
 * rounded card showing a cached logo above the brand name. Item bindings read the brand object's
 * fields, while the placeholder image, tap command and card height bind through the page's own
 * BindingContext, so the page's view model needs those properties.
 */
using System;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.CampaignPage.View
{
    public partial class CampaignPage : ContentPage
    {
        private DataTemplate CreateBrandItemTemplate()
        {
            // Xamarin.Forms calls this factory for each item it realizes, so every brand gets its
            // own controls and gesture recognizer.
            return new DataTemplate(() =>
            {
                var brandImage = new CachedImage
                {
                    Margin = new Thickness(5),
                    CacheType = CacheType.All,
                    CacheDuration = TimeSpan.FromDays(7),
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(brandImage, 0);
                brandImage.SetBinding(CachedImage.SourceProperty, new Binding("mobileImageURL"));
                // Using the page as the binding source makes this path resolve against the page's
                // view model instead of the brand item.
                brandImage.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultCategoryImage", source: this));

                var brandName = new Label
                {
                    BackgroundColor = Color.Transparent,
                    FontFamily = (string)Application.Current.Resources["KhulaSemiBold"],
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(brandName, 1);
                brandName.SetBinding(Label.TextProperty, new Binding("brandName"));

                var grid = new Grid
                {
                    IsClippedToBounds = true,
                    RowSpacing = 0
                };
                // Star heights split the card 72 to 28, so a 100-unit-tall grid gives about 72
                // units to the image row and 28 to the name row.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7.2, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.8, GridUnitType.Star) });
                grid.Children.Add(brandImage);
                grid.Children.Add(brandName);

                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.White,
                    HasShadow = false,
                    CornerRadius = 10f,
                    IsClippedToBounds = true,
                    Content = grid
                };

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BrandTappedCommand", source: this));
                // The "." path passes the whole bound brand item to the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var container = new ContentView
                {
                    Padding = new Thickness(5),
                    WidthRequest = 130,
                    Content = frame
                };
                // Width is fixed at 130, while height follows the page view model's value, so all
                // cards share one height.
                container.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.UtilityViewHeight", source: this));
                container.GestureRecognizers.Add(tapGesture);

                return container;
            });
        }
    }
}
