/*
 * Builds the list-item template for choosing a payment currency and resolves font names for it.
 * Each item is a row with a radio button, the currency name and its exchange rate. Tapping the row
 * and clicking the radio both run the same view-model command, with the tapped currency item as
 * the parameter. Enabled state, opacity, visibility and checked state all come from the item's own
 * properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using InputRadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace NorteZa.CartModule.CheckOutPage.View
{
    public partial class SelectCardPaymentPage : ContentPage
    {
        private DataTemplate CreateCurrencyItemTemplate()
        {
            // The factory runs once for each item the list creates, so every row gets its own
            // controls and bindings, and the font lookup repeats each time.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // These string paths resolve against the currency item that the list sets as each
                // row's BindingContext.
                itemLayout.SetBinding(VisualElement.IsEnabledProperty, "IsEnabledCurrency");
                itemLayout.SetBinding(VisualElement.OpacityProperty, "FieldOpacity");

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                rowLayout.SetBinding(VisualElement.IsVisibleProperty, "isVisible");

                var rowTap = new TapGestureRecognizer();
                // With source set to the page, the path goes through the page's BindingContext to
                // the view model's command rather than the item; "." then passes the item itself
                // as the parameter.
                rowTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ICheckChangedCommand", source: this));
                rowTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rowLayout.GestureRecognizers.Add(rowTap);

                var currencyRadio = new InputRadioButton
                {
                    CircleColor = Color.Black,
                    Padding = new Thickness(5),
                    TextColor = Color.White,
                    TextFontSize = 15,
                    Color = Color.FromRgb(96, 186, 70)
                };
                // OneWay means a click never writes back, so the radio changes only when the
                // command updates IsCheckedCurrency.
                currencyRadio.SetBinding(InputRadioButton.IsCheckedProperty, new Binding("IsCheckedCurrency", BindingMode.OneWay));
                currencyRadio.SetBinding(InputRadioButton.ClickCommandProperty, new Binding("BindingContext.ICheckChangedCommand", source: this));
                currencyRadio.SetBinding(InputRadioButton.CommandParameterProperty, new Binding("."));
                rowLayout.Children.Add(currencyRadio);

                var currencyNameLabel = new Label
                {
                    FontFamily = GetResourceString("KhulaRegular"),
                    FontSize = 16,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                currencyNameLabel.SetBinding(Label.TextProperty, "currencyName");
                rowLayout.Children.Add(currencyNameLabel);

                var exchangeRateLabel = new Label
                {
                    Margin = new Thickness(10, 0),
                    FontFamily = GetResourceString("KhulaRegular"),
                    FontSize = 12,
                    TextColor = Color.FromRgb(97, 97, 97),
                    VerticalOptions = LayoutOptions.Center
                };
                exchangeRateLabel.SetBinding(Label.TextProperty, "exchangeRate");
                rowLayout.Children.Add(exchangeRateLabel);

                itemLayout.Children.Add(rowLayout);
                return itemLayout;
            });
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's; a non-string value makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private string GetResourceString(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (string)value;
            }
            return (string)Application.Current.Resources[key];
        }
    }
}
