namespace NorteZa.AvailabilityChecker.View {
    using NorteZa.AvailabilityChecker.Model;
    using System;
    using UXDivers.Grial;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using NorteZa.Helpers.Converters;
    using NorteZa.Resx;
    
    
    public partial class AvailabilityCheckerPage : global::Xamarin.Forms.ContentPage {
        private sealed partial class ProductCellTemplate {
            internal object LoadDataTemplate() {
                var viewCell = new ViewCell();
                NameScope.SetNameScope(viewCell, new NameScope());

                var rootGrid = new Grid {
                    BackgroundColor = Color.White,
                    RowSpacing = 0d,
                    Padding = new Thickness(10d, 10d, 10d, 10d)
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12d) });

                var contentGrid = new Grid {
                    RowSpacing = 0d,
                    Margin = new Thickness(0d, 5d, 0d, 5d)
                };
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var textGrid = new Grid {
                    RowSpacing = 0d
                };
                Grid.SetColumn(textGrid, 0);
                textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var nameLabel = new Label();
                nameLabel.TextColor = (Color)GetResource("DarkGreyBlue", 81, 40);
                Grid.SetRow(nameLabel, 0);
                nameLabel.FontAttributes = FontAttributes.Bold;
                nameLabel.FontSize = 14d;
                nameLabel.SetBinding(Label.TextProperty, "Product.Name");
                nameLabel.FontFamily = (string)GetResource("LatoBold", 86, 41);
                nameLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                nameLabel.HorizontalTextAlignment = TextAlignment.Start;
                nameLabel.VerticalTextAlignment = TextAlignment.Start;
                textGrid.Children.Add(nameLabel);

                var statusLabel = new Label();
                statusLabel.SetBinding(Label.TextColorProperty, "Product.StatusColor");
                Grid.SetRow(statusLabel, 1);
                statusLabel.FontSize = 14d;
                statusLabel.Margin = new Thickness(0d, 5d, 0d, 0d);
                statusLabel.SetBinding(Label.TextProperty, "Product.Status");
                statusLabel.FontFamily = (string)GetResource("LatoRegular", 99, 37);
                statusLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                statusLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                statusLabel.HorizontalTextAlignment = TextAlignment.Start;
                statusLabel.VerticalTextAlignment = TextAlignment.Start;
                textGrid.Children.Add(statusLabel);

                contentGrid.Children.Add(textGrid);

                var priceLabel = new Label();
                priceLabel.TextColor = (Color)GetResource("DarkGreyBlue", 109, 33);
                Grid.SetColumn(priceLabel, 1);
                priceLabel.FontSize = 14d;
                priceLabel.Margin = new Thickness(0d, 10d, 0d, 0d);
                priceLabel.SetBinding(Label.TextProperty, "PriceAmount");
                priceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowSearchIcon") {
                    Converter = (IValueConverter)GetResource("InverseBoolConverter", 114, 33)
                });
                priceLabel.FontFamily = (string)GetResource("LatoRegular", 115, 33);
                priceLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                priceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                priceLabel.HorizontalTextAlignment = TextAlignment.Center;
                priceLabel.VerticalTextAlignment = TextAlignment.Start;
                contentGrid.Children.Add(priceLabel);

                var searchImage = new Image();
                searchImage.Source = "round_button_flat";
                Grid.SetColumn(searchImage, 1);
                searchImage.HorizontalOptions = LayoutOptions.EndAndExpand;
                searchImage.VerticalOptions = LayoutOptions.FillAndExpand;
                searchImage.SetBinding(VisualElement.IsVisibleProperty, "ShowSearchIcon");
                searchImage.Aspect = Aspect.AspectFit;

                var productTap = new TapGestureRecognizer();
                productTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ICommandProductSelected") {
                    Source = FindByName("currentPage", 129, 41)
                });
                productTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                searchImage.GestureRecognizers.Add(productTap);
                contentGrid.Children.Add(searchImage);

                rootGrid.Children.Add(contentGrid);

                var separator = new BoxView();
                separator.Color = (Color)GetResource("BackgroundWhite", 138, 29);
                separator.Margin = new Thickness(0d, 5d, 0d, 5d);
                separator.BackgroundColor = (Color)GetResource("BackgroundWhite", 140, 29);
                Grid.SetRow(separator, 1);
                rootGrid.Children.Add(separator);

                viewCell.View = rootGrid;
                return viewCell;
            }

            private object GetResource(string key, int lineNumber, int linePosition) {
                foreach (var value in parentValues) {
                    if (value is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                var application = Application.Current as IResourcesProvider;
                if (application != null && application.IsResourcesCreated && application.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                throw new XamlParseException($"StaticResource not found for key {key}", new XmlLineInfo(lineNumber, linePosition));
            }

            private object FindByName(string name, int lineNumber, int linePosition) {
                foreach (var value in parentValues) {
                    if (value is BindableObject bindable) {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new XamlParseException($"Can not find the object referenced by `{name}`", new XmlLineInfo(lineNumber, linePosition));
            }
        }
    }
}
