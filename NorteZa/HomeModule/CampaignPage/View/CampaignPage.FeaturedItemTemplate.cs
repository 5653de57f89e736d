/*
 * Builds in code the visual tree for one featured item in the campaign page's item list, and
 * returns it as the template's content. The page's view model supplies the item height, the tap
 * command and the placeholder image; the item itself supplies the image, name and prices.
 * FindByName and FindResource search the template's parentValues for the named page and for shared
 * resources, so those lookups work only once parentValues holds the enclosing elements.
 */
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorteZa.HomeModule.CampaignPage.View
{
    public partial class CampaignPage : ContentPage
    {
        private sealed partial class FeaturedItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // The page found here is the source for every "BindingContext.*" binding below, so
                // those paths reach the page's view model rather than the item.
                var currentPage = FindByName("currentPage");

                var container = new ContentView();
                container.Padding = new Thickness(5);
                // Height follows the view model while width stays fixed at 150. For example, a
                // UtilityViewHeight of 300 leaves 290 inside the padding; the fixed rows take 120,
                // so the image row gets 170.
                container.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.UtilityViewHeight", source: currentPage));
                container.WidthRequest = 150d;

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FeaturedItemTappedCommand", source: currentPage));
                // The path "." passes the whole bound item to the command, so the view model knows
                // which item was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.NumberOfTapsRequired = 1;
                container.GestureRecognizers.Add(tapGesture);

                var frame = new Frame();
                frame.Padding = new Thickness(0);
                frame.BorderColor = Color.White;
                frame.HasShadow = false;
                frame.CornerRadius = 10f;
                // Clipping together with the corner radius keeps the image and labels inside the
                // rounded corners.
                frame.IsClippedToBounds = true;

                var grid = new Grid();
                grid.IsClippedToBounds = true;
                grid.RowSpacing = 0d;
                // Row 0 takes whatever height the three fixed rows (60, 20 and 40) leave over.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var image = new CachedImage();
                Grid.SetRow(image, 0);
                image.Margin = new Thickness(5);
                image.Aspect = Aspect.AspectFit;
                // The image is cached in both memory and disk for seven days, and the page's
                // default category image is shown while it loads.
                image.CacheType = CacheType.All;
                image.CacheDuration = TimeSpan.FromDays(7);
                image.HorizontalOptions = LayoutOptions.Center;
                image.SetBinding(CachedImage.SourceProperty, new Binding("thumbnail"));
                image.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultCategoryImage", source: currentPage));
                image.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(image);

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 1);
                nameLabel.BackgroundColor = Color.Transparent;
                nameLabel.Margin = new Thickness(5, 0, 5, 0);
                // The cast yields null when no resource matches, but it throws if the resource is
                // not a string.
                nameLabel.FontFamily = (string)FindResource("KhulaSemiBold");
                nameLabel.FontSize = 12;
                nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                nameLabel.TextColor = new Color(0.20000000298023224, 0.29019609093666077, 0.3686274588108063, 1d);
                nameLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                nameLabel.VerticalTextAlignment = TextAlignment.Start;
                grid.Children.Add(nameLabel);

                var promotionPriceLabel = new Label();
                // This label and priceLabel share row 2. Their visibility comes from
                // isPromotionApplicable and its inverse, so one price replaces the other.
                promotionPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotionApplicable"));
                Grid.SetRow(promotionPriceLabel, 2);
                promotionPriceLabel.BackgroundColor = Color.Transparent;
                promotionPriceLabel.Margin = new Thickness(5, 0, 5, 0);
                promotionPriceLabel.FontFamily = (string)FindResource("KhulaSemiBold");
                promotionPriceLabel.FontSize = 12;
                promotionPriceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                promotionPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
                // The first promotion's price is formatted to two decimals. For example, 12.5 is
                // shown as "Rs. 12.50 / Unit".
                promotionPriceLabel.SetBinding(Label.TextProperty, new Binding("promotions[0].price", stringFormat: "Rs. {0:F2} / Unit"));
                promotionPriceLabel.TextColor = new Color(0.3764705955982208, 0.729411780834198, 0.27450981736183167, 1d);
                promotionPriceLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                promotionPriceLabel.VerticalTextAlignment = TextAlignment.Start;
                grid.Children.Add(promotionPriceLabel);

                var priceLabel = new Label();
                // The converter is taken from resources. It inverts the flag so this label shows
                // only when there is no promotion.
                priceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotionApplicable", converter: FindResource("InverseBoolConverter") as IValueConverter));
                Grid.SetRow(priceLabel, 2);
                priceLabel.BackgroundColor = Color.Transparent;
                priceLabel.Margin = new Thickness(5, 0, 5, 0);
                priceLabel.FontFamily = (string)FindResource("KhulaSemiBold");
                priceLabel.FontSize = 12;
                priceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                priceLabel.HorizontalTextAlignment = TextAlignment.Center;
                priceLabel.SetBinding(Label.TextProperty, new Binding("pricePerUnit", stringFormat: "Rs. {0:F2} / Unit"));
                priceLabel.TextColor = new Color(0.3764705955982208, 0.729411780834198, 0.27450981736183167, 1d);
                priceLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                priceLabel.VerticalTextAlignment = TextAlignment.Start;
                grid.Children.Add(priceLabel);

                var originalPriceLabel = new Label();
                // The regular price appears in row 3 only during a promotion, struck through
                // beneath the promotional price.
                originalPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotionApplicable"));
                Grid.SetRow(originalPriceLabel, 3);
                originalPriceLabel.BackgroundColor = Color.Transparent;
                originalPriceLabel.Margin = new Thickness(5, 0, 5, 0);
                originalPriceLabel.FontFamily = (string)FindResource("KhulaSemiBold");
                originalPriceLabel.FontSize = 12;
                originalPriceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                originalPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
                originalPriceLabel.TextColor = new Color(0.6705882549285889, 0.6705882549285889, 0.6705882549285889, 1d);
                originalPriceLabel.TextDecorations = TextDecorations.Strikethrough;
                originalPriceLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                originalPriceLabel.VerticalTextAlignment = TextAlignment.Start;
                var originalPriceSpan = new Span();
                // The text goes through a Span in FormattedText rather than through Text, and uses
                // the same pricePerUnit format as priceLabel.
                originalPriceSpan.SetBinding(Span.TextProperty, new Binding("pricePerUnit", stringFormat: "Rs. {0:F2} / Unit"));
                originalPriceSpan.TextDecorations = TextDecorations.Strikethrough;
                var formattedText = new FormattedString();
                formattedText.Spans.Add(originalPriceSpan);
                originalPriceLabel.FormattedText = formattedText;
                grid.Children.Add(originalPriceLabel);

                frame.Content = grid;
                container.Content = frame;
                return container;
            }

            private object FindByName(string name)
            {
                // The lookup checks each parent's name scope in order and returns the first match,
                // so an earlier parent wins when several scopes share a name.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        // A parent without a name scope is skipped instead of throwing.
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                // When no parent knows the name, the result is null, and the bindings that use it
                // as their source get no page.
                return null;
            }

            private object FindResource(string key)
            {
                // Resources on the parents win over application resources, and the first parent
                // holding the key is used.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Application-wide resources are the fallback. When the key is absent there too,
                // null is returned and callers get no font or converter.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
