/*
 * Builds, in code, the row template for the availability checker page's product list. Each row
 * shows the product name and coloured status on the left, and a price or round image buttons on
 * the right. Below them sit a yellow promotion card and a thin separator. Visuals bind to paths on
 * the row item, while the tap gestures bind to a command on the page's own binding context, so a
 * page-level handler receives the item as its parameter. Colours, fonts and the converter are
 * fetched by key through GetResource, which prefers page resources over application ones.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    public partial class AvailabilityCheckerPage : ContentPage
    {
        /// <summary>
        /// Returns a template whose factory lambda runs once for each cell the list creates, so
        /// every row gets its own fresh views, and resource lookups repeat for each cell.
        /// </summary>
        private DataTemplate CreateProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var productGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(10, 10, 10, 10)
                };
                // The outer layout has a fixed 30-unit header row, a star row that takes the
                // remaining height for the promotion card, and a 2-unit row for the separator.
                productGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                productGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                productGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

                var headerGrid = new Grid();
                // Column 0 stretches for the name and status, while column 1 sizes to the price
                // label and images, all of which are placed there.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var detailsGrid = new Grid();
                Grid.SetColumn(detailsGrid, 0);
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var nameLabel = new Label
                {
                    TextColor = GetResource<Color>("DarkGreyBlue"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    FontFamily = GetResource<string>("LatoBold"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 0);
                // Binding paths here resolve against the cell's BindingContext, which is the list
                // item, so the item needs a Product exposing Name, Status and StatusColor.
                nameLabel.SetBinding(Label.TextProperty, "Product.Name");
                detailsGrid.Children.Add(nameLabel);

                var statusLabel = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 5, 0, 0),
                    FontFamily = GetResource<string>("LatoRegular"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start
                };
                // The text colour comes from the item rather than from a resource, so each status
                // can carry its own colour.
                statusLabel.SetBinding(Label.TextColorProperty, "Product.StatusColor");
                Grid.SetRow(statusLabel, 1);
                statusLabel.SetBinding(Label.TextProperty, "Product.Status");
                detailsGrid.Children.Add(statusLabel);

                // detailsGrid is given no row, so it sits in row 0 of headerGrid; headerGrid
                // likewise lands in row 0 of productGrid.
                headerGrid.Children.Add(detailsGrid);

                var priceLabel = new Label
                {
                    TextColor = GetResource<Color>("DarkGreyBlue"),
                    FontSize = 14,
                    Margin = new Thickness(0, 10, 0, 0),
                    FontFamily = GetResource<string>("LatoRegular"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(priceLabel, 1);
                priceLabel.SetBinding(Label.TextProperty, "PriceAmount");
                // The price shares column 1 with the search image. Its visibility is
                // ShowSearchIcon passed through the InverseBoolConverter resource, so which of the
                // two shows depends on that one flag and on the converter.
                priceLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ShowSearchIcon", converter: GetResource<IValueConverter>("InverseBoolConverter")));
                headerGrid.Children.Add(priceLabel);

                var searchButton = new Image
                {
                    Source = "round_button_flat",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetColumn(searchButton, 1);
                searchButton.SetBinding(VisualElement.IsVisibleProperty, "ShowSearchIcon");
                var searchTap = new TapGestureRecognizer();
                // Because the source is currentPage, the command is read from the page's
                // BindingContext, not from the row item; the item is only the parameter.
                searchTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ICommandProductSelected", source: currentPage));
                // The path "." binds to the whole BindingContext, so the command handler receives
                // the row item itself.
                searchTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                searchButton.GestureRecognizers.Add(searchTap);
                headerGrid.Children.Add(searchButton);

                var onlineStockButton = new Image
                {
                    Source = "round_button_flat",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetColumn(onlineStockButton, 1);
                // Visibility follows Product.IsOnlineStockAvailable through the same converter.
                // This image sits in column 1 along with the search image and the price, and
                // nothing else positions them apart.
                onlineStockButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Product.IsOnlineStockAvailable", converter: GetResource<IValueConverter>("InverseBoolConverter")));
                var onlineStockTap = new TapGestureRecognizer();
                onlineStockTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ICommandProductSelected", source: currentPage));
                // Both images invoke the same page command with the same parameter, so these
                // bindings give the handler no way to tell which image was tapped.
                onlineStockTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                onlineStockButton.GestureRecognizers.Add(onlineStockTap);
                headerGrid.Children.Add(onlineStockButton);

                productGrid.Children.Add(headerGrid);

                var promotionCard = new CardView
                {
                    HasShadow = false,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(15, 0, 15, 0),
                    CornerRadius = 5,
                    BackgroundColor = Color.FromHex("#FBD700"),
                    RowSpacing = 0
                };
                // Row 1 is star-sized, so the card fills whatever height the cell has beyond the
                // header and separator rows; its own two auto rows size to their labels.
                Grid.SetRow(promotionCard, 1);
                promotionCard.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                promotionCard.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var promotionNameLabel = new Label
                {
                    TextColor = Color.FromHex("#60BA46"),
                    Margin = new Thickness(0, 5, 0, 0),
                    FontSize = 14,
                    FontFamily = GetResource<string>("KhulaBold"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(promotionNameLabel, 0);
                // This is an indexed path, so only the name of the first promotion, at index 0 of
                // Product.Promotions, is shown.
                promotionNameLabel.SetBinding(Label.TextProperty, "Product.Promotions[0].Name");
                promotionCard.Children.Add(promotionNameLabel);

                // The negative top margin pulls the description up closer to the promotion name
                // above it.
                var promotionDescriptionLabel = new Label
                {
                    TextColor = GetResource<Color>("DarkGreyBlue"),
                    FontSize = 12,
                    Margin = new Thickness(0, -5, 0, 0),
                    FontFamily = GetResource<string>("KhulaSemiBold"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(promotionDescriptionLabel, 1);
                promotionDescriptionLabel.SetBinding(Label.TextProperty, "PromotionDescription");
                promotionCard.Children.Add(promotionDescriptionLabel);

                productGrid.Children.Add(promotionCard);

                var separator = new BoxView
                {
                    Color = GetResource<Color>("BackgroundWhite"),
                    Margin = new Thickness(0, 5, 0, 5),
                    BackgroundColor = GetResource<Color>("BackgroundWhite")
                };
                // Both the fill and the background use the BackgroundWhite resource, so the
                // separator reads as a light gap between rows.
                Grid.SetRow(separator, 2);
                productGrid.Children.Add(separator);

                // Wrapping the grid in a ViewCell is what lets the list use this view as a row.
                return new ViewCell { View = productGrid };
            });
        }

        /// <summary>
        /// Looks up a resource by key, first in the page's own Resources and then in
        /// Application.Current.Resources. The result is cast to T, so a stored value of another
        /// type throws InvalidCastException. A key found in neither dictionary makes the
        /// application-level indexer throw.
        /// </summary>
        private T GetResource<T>(string key)
        {
            // The null check covers a page with no resource dictionary, and TryGetValue avoids
            // throwing when the key exists only at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
