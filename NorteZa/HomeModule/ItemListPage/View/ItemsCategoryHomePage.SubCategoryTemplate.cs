/*
 * Builds in code the visual for one subcategory chip on ItemsCategoryHomePage: a rounded Frame
 * holding a Label bound to the item's name, plus a BoxView that carries the tap gesture. The chip
 * shows its selected look by default, and DataTriggers on the item's IsSelected swap the frame's
 * background, border and text colours when it reads false. A tap invokes
 * SubCategorySelectedCommand on the page's BindingContext with the item as parameter. Colours and
 * the font come from GetResource, which checks the page's resources before the application's.
 */
using NorteZa.HomeModule.ItemListPage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemListPage.View
{
    public partial class ItemsCategoryHomePage : ContentPage
    {
        /// <summary>
        /// Keeps the owning page so that both the tap binding and the resource lookups can reach
        /// it.
        /// </summary>
        private sealed class SubCategoryTemplate
        {
            private readonly ItemsCategoryHomePage page;

            internal SubCategoryTemplate(ItemsCategoryHomePage page)
            {
                this.page = page;
            }

            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // The Auto row and column make the single cell size to the frame, so the chip and
                // its tap area share one size.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var frame = new Frame
                {
                    BackgroundColor = (Color)GetResource("EldarenGreen"),
                    CornerRadius = 17.5f,
                    HeightRequest = 35,
                    MinimumWidthRequest = 500,
                    Padding = new Thickness(20, 0, 20, 0),
                    IsClippedToBounds = false,
                    BorderColor = (Color)GetResource("ScrollButtonsDisbledColor"),
                    HasShadow = false
                };
                Grid.SetRow(frame, 0);
                Grid.SetColumn(frame, 0);

                // Fires when the item's IsSelected reads false. Otherwise the frame keeps the
                // green fill and the disabled-colour border set above, which is the selected look.
                var frameTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "false"
                };
                frameTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = GetResource("ScrollButtonsDisbledColor")
                });
                frameTrigger.Setters.Add(new Setter
                {
                    Property = Frame.BorderColorProperty,
                    Value = GetResource("EldarenGreen")
                });
                frame.Triggers.Add(frameTrigger);

                var label = new Label
                {
                    FontFamily = (string)GetResource("KhulaBold"),
                    TextColor = (Color)GetResource("ScrollButtonsDisbledColor"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, new Binding("name"));

                // Uses the same condition as the frame trigger, so the text turns green exactly
                // when the frame's background switches to the disabled colour.
                var labelTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "false"
                };
                labelTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = GetResource("EldarenGreen")
                });
                label.Triggers.Add(labelTrigger);

                frame.Content = label;
                grid.Children.Add(frame);

                var tapGesture = new TapGestureRecognizer();
                // The source is the page itself, so the command resolves on the
                // page's BindingContext and not on the item. The "." parameter passes the tapped
                // item itself.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SubCategorySelectedCommand", source: page));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // Both children sit in row 0, column 0. This one is added after the frame, so it
                // lies over the frame and takes the taps for the whole chip.
                var tapArea = new BoxView();
                tapArea.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(tapArea);

                return grid;
            }

            /// <summary>
            /// A key defined on the page wins over the same key in the application's resources. A
            /// key found in neither is not handled here. The casts in LoadDataTemplate assume each
            /// stored value has the matching type.
            /// </summary>
            private object GetResource(string key)
            {
                if (page.Resources != null && page.Resources.TryGetValue(key, out object value))
                    return value;
                return Application.Current.Resources[key];
            }
        }
    }
}
