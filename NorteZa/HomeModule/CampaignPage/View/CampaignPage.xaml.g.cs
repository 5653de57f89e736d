#pragma warning disable
namespace NorteZa.HomeModule.CampaignPage.View {
    using System;
    using FFImageLoading.Cache;
    using FFImageLoading.Forms;
    using Xamarin.Forms;

    public partial class CampaignPage : ContentPage {
        private sealed partial class CampaignItemTemplate {
            /// <summary>
            /// Builds one campaign card per item; the item is the card's binding context, while
            /// page-level values come from the page found as "currentPage".
            /// </summary>
            internal object LoadDataTemplate() {
                var currentPage = FindReference("currentPage");

                var container = new ContentView {
                    Padding = new Thickness(5)
                };
                // Height comes from the page's view model, so every card in the list shares it;
                // the width stays fixed at 150.
                container.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.UtilityViewHeight", source: currentPage));
                container.WidthRequest = 150d;

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BestSellersItemTappedCommand", source: currentPage));
                // Passes the tapped item itself to the page's command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.NumberOfTapsRequired = 1;
                container.GestureRecognizers.Add(tapGesture);

                var frame = new Frame {
                    Padding = new Thickness(0),
                    BorderColor = Color.White,
                    HasShadow = false,
                    CornerRadius = 10f,
                    IsClippedToBounds = true
                };

                var grid = new Grid {
                    IsClippedToBounds = true,
                    RowSpacing = 0d
                };
                // The image row takes whatever height is left after the fixed 60, 20 and 40 rows,
                // so UtilityViewHeight must exceed 120 plus the 10 of container padding for the
                // thumbnail to get any space.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var thumbnail = new CachedImage {
                    Margin = new Thickness(5),
                    Aspect = Aspect.AspectFit,
                    CacheType = CacheType.All,
                    CacheDuration = TimeSpan.FromDays(7),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(thumbnail, 0);
                thumbnail.SetBinding(CachedImage.SourceProperty, new Binding("thumbnail"));
                // Shows the page's default category image while the thumbnail loads.
                thumbnail.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultCategoryImage", source: currentPage));
                grid.Children.Add(thumbnail);

                var nameLabel = CreateLabel(1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                nameLabel.TextColor = Color.FromHex("#334A5E");
                grid.Children.Add(nameLabel);

                var promotionPriceLabel = CreateLabel(2);
                promotionPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotionApplicable"));
                // Reads only the first promotion's price, and only while isPromotionApplicable is
                // true; F2 gives two decimals, so 149.5 shows as "Rs. 149.50 / Unit".
                promotionPriceLabel.SetBinding(Label.TextProperty, new Binding("promotions[0].price", stringFormat: "Rs. {0:F2} / Unit"));
                promotionPriceLabel.TextColor = Color.FromHex("#60BA46");
                grid.Children.Add(promotionPriceLabel);

                var unitPriceLabel = CreateLabel(2);
                // Shares row 2 with the promotion price; the inverse converter keeps exactly one
                // of the two labels visible. If the converter resource is not found, the binding
                // has no converter and both labels follow the same flag.
                unitPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotionApplicable", converter: FindResource("InverseBoolConverter") as IValueConverter));
                unitPriceLabel.SetBinding(Label.TextProperty, new Binding("pricePerUnit", stringFormat: "Rs. {0:F2} / Unit"));
                unitPriceLabel.TextColor = Color.FromHex("#60BA46");
                grid.Children.Add(unitPriceLabel);

                var originalPriceLabel = CreateLabel(3);
                originalPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isPromotionApplicable"));
                originalPriceLabel.TextColor = Color.FromHex("#ABABAB");
                originalPriceLabel.TextDecorations = TextDecorations.Strikethrough;
                var originalPriceSpan = new Span {
                    TextDecorations = TextDecorations.Strikethrough
                };
                // Shown only during a promotion, so the regular price sits struck through under
                // the green promotional price.
                originalPriceSpan.SetBinding(Span.TextProperty, new Binding("pricePerUnit", stringFormat: "Rs. {0:F2} / Unit"));
                var originalPriceText = new FormattedString();
                originalPriceText.Spans.Add(originalPriceSpan);
                originalPriceLabel.FormattedText = originalPriceText;
                grid.Children.Add(originalPriceLabel);

                frame.Content = grid;
                container.Content = frame;
                return container;
            }

            private Label CreateLabel(int row) {
                var label = new Label {
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(5, 0, 5, 0),
                    FontFamily = FindResource("KhulaSemiBold") as string,
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(label, row);
                return label;
            }

            /// <summary>
            /// Returns the first element found under the name in any parent's name scope, or null
            /// when none has it; bindings given a null source fall back to the card's own context.
            /// </summary>
            private object FindReference(string name) {
                foreach (var value in parentValues) {
                    if (value is BindableObject bindable) {
                        var scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Checks parent resources in the order of parentValues before the application's, so
            /// the first parent holding the key wins; returns null when the key is found nowhere.
            /// </summary>
            private object FindResource(string key) {
                foreach (var value in parentValues) {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                var application = Application.Current;
                if (application?.Resources != null && application.Resources.TryGetValue(key, out var applicationResource))
                    return applicationResource;
                return null;
            }
        }
    }
}
#pragma warning restore
