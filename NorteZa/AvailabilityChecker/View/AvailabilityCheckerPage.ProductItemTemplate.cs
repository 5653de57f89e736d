/*
 * Builds in code the cell template for a product list: each cell is a white grid whose top row
 * holds a bold name over a status line, beside a fixed-width price column, with a thin divider row
 * beneath. The labels bind to Product.Name, Product.Status, Product.StatusColor and PriceAmount on
 * each cell's binding context. Colours and fonts come through GetResource, which looks in the
 * page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AvailabilityCheckerPage : ContentPage
	{
		public AvailabilityCheckerPage()
		{
			InitializeComponent ();
		}

		private DataTemplate CreateProductItemTemplate()
		{
			// The factory runs once for each cell the list creates, so every row gets its own
			// fresh views and none are shared.
			return new DataTemplate(() =>
			{
				var nameLabel = new Label
				{
					TextColor = GetResource<Color>("DarkGreyBlue"),
					FontAttributes = FontAttributes.Bold,
					FontSize = 14,
					FontFamily = GetResource<string>("LatoBold"),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Start
				};
				// The row is an attached property stored on the label and read when the label
				// joins detailsGrid below.
				Grid.SetRow(nameLabel, 0);
				nameLabel.SetBinding(Label.TextProperty, "Product.Name");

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
				// Binding the colour as well as the text lets each product show its own status
				// colour.
				statusLabel.SetBinding(Label.TextColorProperty, "Product.StatusColor");
				Grid.SetRow(statusLabel, 1);
				statusLabel.SetBinding(Label.TextProperty, "Product.Status");

				var detailsGrid = new Grid
				{
					RowSpacing = 0,
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Star },
						new RowDefinition { Height = GridLength.Star }
					}
				};
				Grid.SetColumn(detailsGrid, 0);
				detailsGrid.Children.Add(nameLabel);
				detailsGrid.Children.Add(statusLabel);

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
				Grid.SetColumn(priceLabel, 1);
				priceLabel.SetBinding(Label.TextProperty, "PriceAmount");

				// The star column takes what the 100-unit price column leaves; a 360-wide cell
				// minus 10 padding per side gives 340, so details get 240.
				var rowGrid = new Grid
				{
					RowSpacing = 0,
					Margin = new Thickness(0, 5, 0, 5),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = new GridLength(100) }
					}
				};
				rowGrid.Children.Add(detailsGrid);
				rowGrid.Children.Add(priceLabel);

				var divider = new BoxView
				{
					Color = GetResource<Color>("BackgroundWhite"),
					Margin = new Thickness(0, 5, 0, 5),
					BackgroundColor = GetResource<Color>("BackgroundWhite")
				};
				Grid.SetRow(divider, 1);

				// The 12-unit second row holds the divider, whose 5-unit margins above and below
				// leave 2 units of visible line.
				var rootGrid = new Grid
				{
					BackgroundColor = Color.White,
					RowSpacing = 0,
					Padding = new Thickness(10),
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Star },
						new RowDefinition { Height = new GridLength(12) }
					}
				};
				rootGrid.Children.Add(rowGrid);
				rootGrid.Children.Add(divider);

				return new ViewCell { View = rootGrid };
			});
		}

		private T GetResource<T>(string key)
		{
			// Page resources win; otherwise the application dictionary's indexer throws on a
			// missing key, and a value of the wrong type throws InvalidCastException.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (T)value;
			return (T)Application.Current.Resources[key];
		}
	}
}
