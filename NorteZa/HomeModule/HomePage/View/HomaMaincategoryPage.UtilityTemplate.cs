/*
 * Builds the data template for utility payment tiles, where each item becomes a rounded tile with
 * a cached image above its name. Item fields supply the image and the text. The tap command, the
 * loading placeholder and the tile height come from the page's own view model instead. A tap sends
 * the tapped item to that command.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Autofac;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using NorteZa.Helpers;
using NorteZa.HomeModule.HomePage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
	public partial class HomaMaincategoryPage : ContentPage
	{
        private DataTemplate CreateUtilityItemTemplate()
        {
            // The factory runs once for each item created, so every tile gets its own gesture,
            // image and label.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Using the page as the binding source lets the tile reach the page view model's
                // command, since a tile's own context is only the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UtilityPaymentItemTappedCommand", source: this));
                // The path "." passes the whole item object as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // The image is kept in both memory and disk caches for seven days.
                var image = new CachedImage
                {
                    Margin = new Thickness(5),
                    CacheType = CacheType.All,
                    CacheDuration = TimeSpan.FromDays(7),
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(image, 0);
                image.SetBinding(CachedImage.SourceProperty, new Binding("imageUrl"));
                // The page view model's default image shows while the item's image URL loads.
                image.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultUtilityImage", source: this));

                var nameLabel = new Label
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
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));

                var grid = new Grid
                {
                    IsClippedToBounds = true,
                    RowSpacing = 0
                };
                // The 7.2 and 2.8 star rows split the height 72:28. For example, a 150 height
                // leaves 140 after padding, giving 100.8 for the image and 39.2 for the label.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7.2, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.8, GridUnitType.Star) });
                grid.Children.Add(image);
                grid.Children.Add(nameLabel);

                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.White,
                    HasShadow = false,
                    CornerRadius = 10,
                    IsClippedToBounds = true,
                    Content = grid
                };

                var container = new ContentView
                {
                    Padding = new Thickness(5),
                    WidthRequest = 130,
                    Content = frame
                };
                container.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.UtilityViewHeight", source: this));
                // The gesture sits on the outer container, so the padding around the frame also
                // counts as a tap.
                container.GestureRecognizers.Add(tapGesture);

                return container;
            });
        }
		}
}
