/*
 * Builds, in code, a tappable card that shows one deal item: a cached thumbnail, the item name,
 * the promotional price and the struck-through regular price. Bindings created without a source
 * resolve against the item the card inherits as its BindingContext. Bindings with `source: this`
 * reach through the page's own BindingContext for the card height, the tap command and the image
 * placeholder.
 */
using System;
using System.Runtime.CompilerServices;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace NorteZa.HomeModule.HomePage.View {
    public partial class HomaMaincategoryPage : ContentPage {
        /// <summary>
        /// Each call builds a separate view tree, so cards share no controls, only the page-level
        /// bindings.
        /// </summary>
        private Xamarin.Forms.View CreateDealItemView() {
            var dealView = new ContentView { Padding = new Thickness(5), WidthRequest = 150 };
            // The height follows the page view model's UtilityViewHeight, while the width is fixed
            // at 150 including the 5-unit padding on each side.
            dealView.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.UtilityViewHeight", source: this));

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DealsItemTappedCommand", source: this));
            // The "." path passes the whole bound item as the command parameter, so
            // DealsItemTappedCommand receives the deal that was tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            dealView.GestureRecognizers.Add(tapGesture);

            // IsClippedToBounds together with CornerRadius trims the image and labels to the
            // rounded corners.
            var frame = new Frame {
                Padding = new Thickness(0),
                BorderColor = Color.White,
                HasShadow = false,
                CornerRadius = 10f,
                IsClippedToBounds = true
            };

            // The star row takes whatever height remains after the 60 + 20 + 40 = 120 fixed rows.
            // For example, a UtilityViewHeight of 250 minus 10 of padding leaves 240, giving the
            // image row 120.
            var grid = new Grid { IsClippedToBounds = true, RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var image = new CachedImage {
                Margin = new Thickness(5),
                CacheType = CacheType.All,
                CacheDuration = TimeSpan.FromDays(7),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(image, 0);
            image.SetBinding(CachedImage.SourceProperty, new Binding("thumbnail"));
            // The page-level DefaultCategoryImage is shown while the item's thumbnail is loading.
            image.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultCategoryImage", source: this));
            grid.Children.Add(image);

            // The "KhulaSemiBold" key must exist in the application resources and hold a string,
            // or this cast fails before the card is built.
            var fontFamily = (string)Application.Current.Resources["KhulaSemiBold"];

            var nameLabel = new Label {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0, 5, 0),
                FontFamily = fontFamily,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#334A5E"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
            grid.Children.Add(nameLabel);

            var promotionPriceLabel = new Label {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0, 5, 0),
                FontFamily = fontFamily,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#60BA46"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(promotionPriceLabel, 2);
            // Only the first entry of the item's promotions is shown. For example, a price of 12.5
            // renders as "Rs. 12.50 / Unit".
            promotionPriceLabel.SetBinding(Label.TextProperty, new Binding("promotions[0].price", stringFormat: "Rs. {0:F2} / Unit"));
            grid.Children.Add(promotionPriceLabel);

            var unitPriceLabel = new Label {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, 0, 5, 0),
                FontFamily = fontFamily,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#ABABAB"),
                TextDecorations = TextDecorations.Strikethrough,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(unitPriceLabel, 3);
            // The price text is carried by a span inside FormattedText, so the span, not the
            // label's Text, supplies what is displayed.
            var unitPriceSpan = new Span { TextDecorations = TextDecorations.Strikethrough };
            unitPriceSpan.SetBinding(Span.TextProperty, new Binding("pricePerUnit", stringFormat: "Rs. {0:F2} / Unit"));
            var unitPriceText = new FormattedString();
            unitPriceText.Spans.Add(unitPriceSpan);
            unitPriceLabel.FormattedText = unitPriceText;
            grid.Children.Add(unitPriceLabel);

            // The nesting is outer view > frame > grid, and the tap recognizer sits on the outer
            // view, so a tap anywhere on the card triggers it.
            frame.Content = grid;
            dealView.Content = frame;
            return dealView;
        }
    }
}
