/*
 * Builds, in code rather than XAML, the list cell that shows one product on the availability
 * checker page. CreateProductCell lays out a three-row grid: a header with the product name,
 * status and price, a yellow card with promotion details, and a thin separator. Every label gets
 * its text from bindings on the cell's binding context, so the method builds only the layout and
 * the caller supplies the data. Colors and font families come from GetResource, which checks the
 * page's resources before the application's.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfAutoComplete.XForms.UIForAndroid;
using Syncfusion.SfAutoComplete.XForms.UIForiOS;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    public partial class AvailabilityCheckerPage : ContentPage
    {
        /// <summary>
        /// Returns a new cell on each call. The relative binding paths mean the cell's
        /// BindingContext must expose a Product property, plus PriceAmount and PromotionDescription
        /// beside it.
        /// </summary>
        private ViewCell CreateProductCell()
        {
            var rootGrid = new Grid
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 10, 10, 10)
            };
            // Row 0 is a fixed 30-unit header. Row 1 is star-sized and takes the remaining height
            // for the promotion card. Row 2 is a 2-unit strip for the separator.
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });

            // No row is set on this grid, so it sits in row 0 by default. The star column gives
            // name and status the leftover width, while the Auto column shrinks to fit the price
            // text.
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var infoGrid = new Grid();
            Grid.SetColumn(infoGrid, 0);
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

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
            nameLabel.SetBinding(Label.TextProperty, "Product.Name");
            infoGrid.Children.Add(nameLabel);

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
            // The text color is bound as well as the text, so each status can show in its own
            // color from the Product.
            statusLabel.SetBinding(Label.TextColorProperty, "Product.StatusColor");
            Grid.SetRow(statusLabel, 1);
            statusLabel.SetBinding(Label.TextProperty, "Product.Status");
            infoGrid.Children.Add(statusLabel);

            headerGrid.Children.Add(infoGrid);

            var priceLabel = new Label
            {
                TextColor = GetResource<Color>("DarkGreyBlue"),
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 0),
                FontFamily = GetResource<string>("LatoRegular"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            // Placed in the Auto column, so a long price widens this column and narrows the name
            // and status area. WordWrap lets the text break onto more lines within the header row.
            Grid.SetColumn(priceLabel, 1);
            priceLabel.SetBinding(Label.TextProperty, "PriceAmount");
            headerGrid.Children.Add(priceLabel);

            rootGrid.Children.Add(headerGrid);

            // CardView is used here like a grid. It takes RowDefinitions and children placed with
            // Grid.SetRow, and its look is set through bindable properties.
            var promotionCard = new CardView();
            Grid.SetRow(promotionCard, 1);
            promotionCard.SetValue(CardView.HasShadowProperty, false);
            promotionCard.Margin = new Thickness(0, 0, 0, 0);
            promotionCard.SetValue(CardView.PaddingProperty, new Thickness(15, 0, 15, 0));
            promotionCard.SetValue(CardView.CornerRadiusProperty, 5d);
            promotionCard.SetValue(CardView.BackgroundColorProperty, Color.FromHex("#FBD700"));
            promotionCard.SetValue(CardView.RowSpacingProperty, 0d);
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
            // The indexer path binds only the first entry of Product.Promotions, so any later
            // promotions are not shown in this cell.
            promotionNameLabel.SetBinding(Label.TextProperty, "Product.Promotions[0].Name");
            promotionCard.Children.Add(promotionNameLabel);

            // The negative top margin pulls the description up under the promotion name, closing
            // the gap left by the name's 5-unit top margin.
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

            rootGrid.Children.Add(promotionCard);

            var separator = new BoxView
            {
                Color = GetResource<Color>("BackgroundWhite"),
                Margin = new Thickness(0, 5, 0, 5),
                BackgroundColor = GetResource<Color>("BackgroundWhite")
            };
            Grid.SetRow(separator, 2);
            rootGrid.Children.Add(separator);

            return new ViewCell { View = rootGrid };
        }

        private T GetResource<T>(string key)
        {
            // The page dictionary is checked first, so a page-level key overrides an
            // application-wide one. TryGetValue avoids an exception when the page lacks the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The cast throws InvalidCastException when the stored value is not a T, for
                // example when GetResource<Color> is called on a key that holds a string.
                return (T)value;
            }
            // Falls back to the application dictionary, whose indexer throws when the key exists
            // in neither dictionary.
            return (T)Application.Current.Resources[key];
        }
    }
}
