/*
 * Builds the layout of a single order item, as a ViewCell for a list, in code instead of XAML. The
 * page's constructor only loads its XAML. The cell builder looks up fonts and colours through the
 * resource helper, then binds each label or span to a property of the cell's binding context. All
 * bound values show up only once that context is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Order.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderItemDetailedPage : ContentPage
	{
		public OrderItemDetailedPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Shared grey for the separator, weight and type spans, so these spans skip the resource
		/// lookup.
		/// </summary>
		private static readonly Color SecondaryTextColor = Color.FromHex("#777777");

		/// <summary>
		/// Checks the page's own dictionary first, then falls back to the application dictionary.
		/// The value is read once, so later changes to the resource don't reach views built with
		/// it.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}

		private ViewCell CreateOrderDetailCell()
		{
			var headerGrid = new Grid();
			// Star widths split the header 4:2. On a 300-unit row, the name gets 200 and the total
			// gets 100.
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

			var nameLabel = new Label
			{
				FontFamily = (string)FindStaticResource("KhulaSemiBold"),
				FontSize = 15,
				TextColor = (Color)FindStaticResource("DarkGreyBlue")
			};
			nameLabel.SetBinding(Label.TextProperty, "ItemName");
			Grid.SetColumn(nameLabel, 0);
			headerGrid.Children.Add(nameLabel);

			var totalLabel = new Label
			{
				FontFamily = (string)FindStaticResource("LatoRegular"),
				FontSize = 17,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = (Color)FindStaticResource("DarkGreyBlue")
			};
			// With the "N" format, an ItemTotal of 1234.5 shows as "Rs. 1,234.50" under an English
			// culture. Separators and decimals follow the current culture.
			totalLabel.SetBinding(Label.TextProperty, new Binding("ItemTotal", stringFormat: "Rs. {0:N}"));
			Grid.SetColumn(totalLabel, 1);
			headerGrid.Children.Add(totalLabel);

			var priceSpan = new Span
			{
				FontFamily = (string)FindStaticResource("LatoBold"),
				FontSize = 17,
				TextColor = (Color)FindStaticResource("LabelGreenColor")
			};
			priceSpan.SetBinding(Span.TextProperty, new Binding("ItemPrice", stringFormat: "Rs. {0:N}"));

			var separatorSpan = new Span
			{
				FontFamily = (string)FindStaticResource("LatoRegular"),
				FontSize = 15,
				Text = "/",
				TextColor = SecondaryTextColor
			};

			var weightSpan = new Span
			{
				FontFamily = (string)FindStaticResource("LatoRegular"),
				FontSize = 15,
				TextColor = SecondaryTextColor
			};
			weightSpan.SetBinding(Span.TextProperty, "ItemWeight");

			// The three spans run together on one line: the price, a literal "/", then the
			// ItemWeight text.
			var priceText = new FormattedString();
			priceText.Spans.Add(priceSpan);
			priceText.Spans.Add(separatorSpan);
			priceText.Spans.Add(weightSpan);

			var priceLabel = new Label { FormattedText = priceText };

			var countSpan = new Span
			{
				FontFamily = (string)FindStaticResource("LatoBold"),
				FontSize = 15,
				TextColor = (Color)FindStaticResource("DarkGreyBlue")
			};
			countSpan.SetBinding(Span.TextProperty, "ItemCount");

			var typeSpan = new Span
			{
				FontFamily = (string)FindStaticResource("KhulaRegular"),
				FontSize = 15,
				TextColor = SecondaryTextColor
			};
			typeSpan.SetBinding(Span.TextProperty, "ItemType");

			var countText = new FormattedString();
			countText.Spans.Add(countSpan);
			countText.Spans.Add(typeSpan);

			var countLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				FormattedText = countText
			};
			Grid.SetColumn(countLabel, 0);

			var discountLabel = new Label
			{
				FontFamily = (string)FindStaticResource("KhulaSemiBold"),
				FontSize = 12,
				TextColor = (Color)FindStaticResource("LabelGreenColor")
			};
			discountLabel.SetBinding(Label.TextProperty, "DiscountString");

			float discountCornerRadius;
			// On platforms other than Android and iOS, the corner radius is Frame's own default,
			// so it looks unchanged there.
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
					discountCornerRadius = 20f;
					break;
				case Device.iOS:
					discountCornerRadius = 10f;
					break;
				default:
					discountCornerRadius = (float)Frame.CornerRadiusProperty.DefaultValue;
					break;
			}

			var discountFrame = new Frame
			{
				BorderColor = Color.Transparent,
				CornerRadius = discountCornerRadius,
				HasShadow = false,
				Padding = new Thickness(20, 10, 20, 10),
				Content = discountLabel
			};
			// When HasDscount is false, the whole discount badge is hidden, not just its text.
			discountFrame.SetBinding(VisualElement.IsVisibleProperty, "HasDscount");
			// A dynamic resource, unlike the lookups above, keeps following later changes to
			// PromoBackgroundColor.
			discountFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PromoBackgroundColor");

			var itemLayout = new StackLayout();
			itemLayout.Children.Add(headerGrid);
			itemLayout.Children.Add(priceLabel);
			itemLayout.Children.Add(countLabel);
			itemLayout.Children.Add(discountFrame);

			var itemFrame = new Frame
			{
				Padding = new Thickness(10),
				BorderColor = Color.Transparent,
				HasShadow = false,
				Content = itemLayout
			};

			// The cell's children inherit its binding context, which is what resolves every
			// binding path set above.
			return new ViewCell { View = itemFrame };
		}
	}
}
