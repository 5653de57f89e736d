/*
 * Builds in code the visual for one delivery-address row: a rounded frame holding a radio button,
 * recipient and address-type labels, and edit and remove icons. Per-item values (BackgroundColor,
 * IsVisibleDelivery, IsChecked, Recipient, AddressType, IsDefaultFlag) are bound to the row's own
 * binding context. The radio click and the two icon taps are bound to commands on the page's
 * binding context, with the row's item as parameter. Fonts and the converter are looked up by key
 * through FindStaticResource, which checks page resources before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using InputRadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace NorteZa.UserModule.Delivery.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeDeliveryLocation : ContentPage
    {
        /// <summary>
        /// Static, so every generated row reuses the same colour values instead of parsing the hex
        /// strings again.
        /// </summary>
        private static readonly Color AccentGreen = Color.FromHex("#60BA46");
        private static readonly Color MutedGrey = Color.FromHex("#777777");
        private static readonly Color LightText = Color.FromHex("#F2F2F2");

        public ChangeDeliveryLocation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call returns a new Frame tree, typed as object. No binding context is set here, so
        /// every relative Binding resolves against whatever item the host later assigns to the
        /// frame.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var frame = new Frame
            {
                CornerRadius = 4f,
                HeightRequest = 76d,
                HasShadow = false,
                Padding = new Thickness(0d),
                BorderColor = Color.Transparent,
                IsClippedToBounds = true
            };
            // The whole row takes its background from the item and is hidden when the item's
            // IsVisibleDelivery is false.
            frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor"));
            frame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleDelivery"));

            var rootGrid = new Grid
            {
                Margin = new Thickness(10d, 0d, 10d, 0d)
            };
            // Three columns: radio sized to its content, details taking the leftover width, and a
            // fixed 100-unit action area. For example, a 360-wide row minus the 10+10 margin
            // leaves 340, so the details get 340 minus the radio width minus 100.
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100d) });

            var selectButton = new InputRadioButton();
            Grid.SetRow(selectButton, 0);
            Grid.SetColumn(selectButton, 0);
            selectButton.SetValue(InputRadioButton.CircleColorProperty, AccentGreen);
            selectButton.FontFamily = (string)FindStaticResource("KhulaRegular");
            selectButton.Margin = new Thickness(5d, 0d, 5d, 0d);
            selectButton.SetValue(InputRadioButton.TextProperty, "");
            selectButton.SetValue(InputRadioButton.TextColorProperty, MutedGrey);
            selectButton.SetValue(InputRadioButton.TextFontSizeProperty, 17d);
            selectButton.HorizontalOptions = LayoutOptions.Start;
            selectButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            selectButton.SetValue(InputRadioButton.ColorProperty, AccentGreen);
            // TwoWay, so a tap on the radio writes IsChecked back to the item as well as reading
            // it.
            selectButton.SetBinding(InputRadioButton.IsCheckedProperty, new Binding("IsChecked", BindingMode.TwoWay));
            // The explicit source makes the path start at the page rather than the item, so the
            // command comes from the page's binding context. The "." parameter on the next line
            // hands the tapped item itself to that command.
            selectButton.SetBinding(InputRadioButton.ClickCommandProperty, new Binding("BindingContext.ICheckChangedCommand", source: currentPage));
            selectButton.SetBinding(InputRadioButton.CommandParameterProperty, new Binding("."));
            rootGrid.Children.Add(selectButton);

            var detailsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15d, 0d, 0d, 0d)
            };
            Grid.SetRow(detailsLayout, 0);
            Grid.SetColumn(detailsLayout, 1);

            var detailsGrid = new Grid
            {
                RowSpacing = 0d
            };
            // Two auto rows place the recipient above the address type. Zero row spacing, with End
            // and Start vertical alignment, pulls the two lines together around the middle.
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var recipientLabel = new Label
            {
                FontSize = 18d,
                TextColor = LightText,
                FontFamily = (string)FindStaticResource("KhulaRegular"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(recipientLabel, 0);
            recipientLabel.SetBinding(Label.TextProperty, new Binding("Recipient"));
            detailsGrid.Children.Add(recipientLabel);

            var addressTypeLabel = new Label
            {
                FontSize = 18d,
                TextColor = LightText,
                FontFamily = (string)FindStaticResource("KhulaRegular"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(addressTypeLabel, 1);
            addressTypeLabel.SetBinding(Label.TextProperty, new Binding("AddressType"));
            detailsGrid.Children.Add(addressTypeLabel);

            detailsLayout.Children.Add(detailsGrid);
            rootGrid.Children.Add(detailsLayout);

            var actionsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(actionsLayout, 0);
            Grid.SetColumn(actionsLayout, 2);

            var actionsGrid = new Grid();
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var editImage = new Image
            {
                Source = ImageSource.FromFile("ChangeDeliveryLocation_pen.png"),
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(editImage, 0);
            Grid.SetColumn(editImage, 0);
            var editTap = new TapGestureRecognizer();
            // Same pattern as the radio: the page-level edit command receives the row's item as
            // its parameter.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ICommandListEditButtonTapped", source: currentPage));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            editImage.GestureRecognizers.Add(editTap);
            actionsGrid.Children.Add(editImage);

            var removeImage = new Image
            {
                Source = ImageSource.FromFile("ChangeDeliveryLocation_bin.png"),
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(removeImage, 0);
            Grid.SetRowSpan(removeImage, 1);
            Grid.SetColumn(removeImage, 2);
            // The key suggests the converter inverts IsDefaultFlag, so the remove icon would show
            // only for entries whose flag is false.
            removeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDefaultFlag", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
            var removeTap = new TapGestureRecognizer();
            // The remove tap calls the page-level remove command with the row's item as its
            // parameter.
            removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ICommandListRemoveButtonTapped", source: currentPage));
            removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            removeImage.GestureRecognizers.Add(removeTap);
            actionsGrid.Children.Add(removeImage);

            actionsLayout.Children.Add(actionsGrid);
            rootGrid.Children.Add(actionsLayout);

            frame.Content = rootGrid;
            return frame;
        }

        /// <summary>
        /// Looks in the page's own Resources first, then in the application's. It returns null when
        /// neither has the key, and callers cast the result directly.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
