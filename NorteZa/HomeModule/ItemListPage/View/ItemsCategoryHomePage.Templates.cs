/*
 * Builds in code the two templates of the category items page: the subcategory chips, through
 * SubCategoryTemplate, and the item rows. Inside a row the binding context is one
 * ItemsCategoryHomeModel, so plain paths read item fields. Paths given with source: this go
 * through the page's BindingContext instead, to reach view model members such as the loading image
 * and the tap command. The converters are looked up by key in the page's Resources, so those keys
 * must already be there when a template is built.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace NorteZa.HomeModule.ItemListPage.View
{
    /// <summary>
    /// Templates of the page built in code: the subcategory chips and the item rows.
    /// </summary>
    public partial class ItemsCategoryHomePage
    {
        private object LoadCategoryTemplate()
        {
            return new SubCategoryTemplate(this).LoadDataTemplate();
        }

        /// <summary>
        /// One item row: picture, name, price (struck through under a promotion price) and
        /// weight. Tapping the row runs the view model's ItemTappedCommand with the item.
        /// </summary>
        private object LoadItemTemplate()
        {
            var image = new CachedImage { Aspect = Aspect.AspectFit, HeightRequest = 105, WidthRequest = 90 };
            image.SetBinding(CachedImage.SourceProperty, new Binding("ItemImage"));
            // A placeholder binding without source: this would look for LoadingImage on the item
            // rather than on the view model.
            image.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.LoadingImage", source: this));

            var nameLabel = new Label { FontSize = 15, MaxLines = 2, LineBreakMode = LineBreakMode.TailTruncation };
            nameLabel.SetBinding(Label.TextProperty, new Binding("ItemName"));

            var priceLabel = new Label { FontAttributes = FontAttributes.Bold };
            priceLabel.SetBinding(Label.TextProperty, new Binding("ItemPrice"));
            // Both the strike-through and the colour of the regular price come from
            // PromotionPrice, not from ItemPrice itself.
            priceLabel.SetBinding(Label.TextDecorationsProperty, new Binding("PromotionPrice", converter: (IValueConverter)Resources["StringToTextDecoratorConverter"]));
            priceLabel.SetBinding(Label.TextColorProperty, new Binding("PromotionPrice", converter: (IValueConverter)Resources["StringToTextColorConverter"]));

            var promotionLabel = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#60BA46") };
            promotionLabel.SetBinding(Label.TextProperty, new Binding("PromotionPrice"));
            // The converter turns PromotionPrice into a visibility flag, which hides this label
            // for items that have no promotion price.
            promotionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PromotionPrice", converter: (IValueConverter)Resources["StringNullOrEmptyBoolConverter"]));

            var weightLabel = new Label { TextColor = Color.Gray };
            weightLabel.SetBinding(Label.TextProperty, new Binding("ItemWeight"));

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10),
                Children =
                {
                    image,
                    new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { nameLabel, priceLabel, promotionLabel, weightLabel } }
                }
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemTappedCommand", source: this));
            // "." passes the whole item as the command parameter, not one of its fields.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            row.GestureRecognizers.Add(tapGesture);

            return new ViewCell { View = row };
        }
    }
}
