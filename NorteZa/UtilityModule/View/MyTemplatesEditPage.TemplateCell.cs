/*
 * Builds in code the list cell for the template editing page. The cell is a ViewCell holding a
 * Grial card, whose grid shows an icon on the left, a column of details on the right and a thin
 * divider under both. All shown data comes from bindings on the cell's binding context:
 * IconSource, Title, Description, PhoneNumber and CardOpacity. Title is bound two-way, so text
 * typed into the entry flows back to the bound object. Fonts and the entry style are looked up by
 * key through FindResource, and each call to CreateTemplateCell builds a fresh view tree.
 */
using NorteZa.Helpers;
using NorteZa.UtilityModule.Model;
using NorteZa.Resx;
using NorteZa.Services;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using System.ComponentModel;
using NorteZa.UtilityModule.ViewModel;
using Xamarin.Forms.Extended;

namespace NorteZa.UtilityModule.View
{
    public partial class MyTemplatesEditPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own Resources first, then in Application.Current.Resources, so a
        /// page-level entry with the same key wins. It returns null when neither has the key, and
        /// callers cast with "as", so a missing or wrongly typed entry leaves the property null
        /// instead of throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Reaching here means the page had no entry or no Resources; the same out variable is
            // reused for the application lookup.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// If the binding context lacks one of the bound property names, that view keeps its
        /// default value.
        /// </summary>
        private ViewCell CreateTemplateCell()
        {
            var cell = new ViewCell();
            // Only Android and iOS get the fixed 140-unit row height; other platforms leave Height
            // unset.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                cell.Height = 140;

            var card = new UXDivers.Grial.CardView();
            card.SetValue(UXDivers.Grial.CardView.ShadowOpacityProperty, 0.2f);
            card.SetValue(UXDivers.Grial.CardView.ColumnSpacingProperty, 0d);
            card.SetBinding(VisualElement.OpacityProperty, new Binding("CardOpacity"));
            card.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(0, 0, 0, 0));
            card.SetValue(UXDivers.Grial.CardView.PaddingProperty, new Thickness(0));
            card.SetValue(UXDivers.Grial.CardView.HasShadowProperty, false);
            card.SetValue(UXDivers.Grial.CardView.ShadowSizeProperty, 3f);

            var rowGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                BackgroundColor = Color.White
            };
            // Row 0 takes all remaining height for content, and row 1 is exactly 1 unit tall to
            // hold the divider.
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            // Column 0 is a fixed 60 units for the icon, and column 1 takes the rest for the
            // details.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var icon = new Image
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 70,
                WidthRequest = 70,
                Aspect = Aspect.AspectFit
            };
            Grid.SetColumn(icon, 0);
            Grid.SetRow(icon, 0);
            icon.SetBinding(Image.SourceProperty, new Binding("IconSource"));
            rowGrid.Children.Add(icon);

            var detailGrid = new Grid { RowSpacing = 0 };
            Grid.SetColumn(detailGrid, 1);
            Grid.SetRow(detailGrid, 0);
            // Detail rows: 20 units for the caption, Auto for the entry, then the remaining height
            // split evenly between description and phone. For example, 100 units left gives each
            // row 50.
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // The caption is a fixed literal, not a localized resource.
            var nameCaption = new Label
            {
                FontFamily = FindResource("KhulaRegular") as string,
                FontSize = 12,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Template Name",
                TextColor = Color.FromHex("#777777")
            };
            Grid.SetRow(nameCaption, 0);
            detailGrid.Children.Add(nameCaption);

            var nameEntry = new Entry
            {
                FontFamily = FindResource("KhulaRegular") as string,
                FontSize = 16,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(nameEntry, 1);
            nameEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "OverImageTextColor");
            // TextColor is set directly after the style, so as a local value it takes precedence
            // over any TextColor setter in that style.
            nameEntry.Style = FindResource("SingleLineEntryStyleRentenor") as Style;
            nameEntry.TextColor = Color.FromHex("#334A5E");
            // TwoWay so edits in the entry write back to Title on the bound item.
            nameEntry.SetBinding(Entry.TextProperty, new Binding("Title", BindingMode.TwoWay));
            detailGrid.Children.Add(nameEntry);

            var descriptionLabel = new Label
            {
                FontFamily = FindResource("KhulaRegular") as string,
                FontSize = 16,
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#777777"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(descriptionLabel, 2);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            detailGrid.Children.Add(descriptionLabel);

            var phoneLabel = new Label
            {
                FontFamily = FindResource("KhulaRegular") as string,
                FontSize = 16,
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#777777"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(phoneLabel, 3);
            phoneLabel.SetBinding(Label.TextProperty, new Binding("PhoneNumber"));
            detailGrid.Children.Add(phoneLabel);

            rowGrid.Children.Add(detailGrid);

            // Spanning both columns in row 1 draws a 1-unit line across the full width of the
            // cell.
            var divider = new BoxView { BackgroundColor = Color.FromHex("#CFCFCF") };
            Grid.SetRow(divider, 1);
            Grid.SetColumnSpan(divider, 2);
            rowGrid.Children.Add(divider);

            // The row grid is the card's only child, and the card becomes the cell's whole view.
            card.Children.Add(rowGrid);
            cell.View = card;
            return cell;
        }
    }
}
