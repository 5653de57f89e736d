/*
 * Builds in code the list cell for one order: the cell's labels bind to the order item's OrderNo,
 * OrderDate, OrderTotal, OrderType, OrderStatusString and OrderStatus, and fixed titles come from
 * translation keys. The order number line sits on top, then a two-by-two grid (date and total,
 * then type and status), then a one-unit divider line. Tapping anywhere in the cell runs the page
 * view model's OrderItemTappedCommand with that order item. Fonts, colors and the converter are
 * looked up in App.Current.Resources, so each key must be present there for the casts to succeed.
 */
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Order.Model;
using NorteZa.Resx;
using NorteZa.Utills;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
	public partial class HomaMaincategoryPage : ContentPage
	{
		private sealed partial class OrderListItemTemplate
		{
			/// <summary>
			/// Creates a new cell tree on each call; every plain binding path below resolves
			/// against the cell's BindingContext, which is the order item.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// The title span and the value span share one FormattedString, so the title and
				// the number render as a single run of text.
				var orderNumberTitleSpan = new Span
				{
					FontFamily = (string)App.Current.Resources["KhulaBold"],
					FontSize = 15,
					Text = Translate("HomaMaincategoryPage_OrdersNumbTitle"),
					TextColor = (Color)App.Current.Resources["DisabledLabelColor"]
				};
				var orderNumberSpan = new Span
				{
					FontFamily = (string)App.Current.Resources["KhulaSemiBold"],
					FontSize = 15,
					TextColor = (Color)App.Current.Resources["DarkGreyBlue"]
				};
				orderNumberSpan.SetBinding(Span.TextProperty, new Binding("OrderNo"));

				var orderNumberLabel = new Label
				{
					FormattedText = new FormattedString { Spans = { orderNumberTitleSpan, orderNumberSpan } }
				};

				// Two star columns split the width evenly; the auto rows take the height of their
				// content.
				var grid = new Grid
				{
					ColumnSpacing = 0,
					RowSpacing = 0,
					ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Star } },
					RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }
				};

				var createdDateLabel = new Label
				{
					FontFamily = (string)App.Current.Resources["LatoRegular"],
					FontSize = 15,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = (Color)App.Current.Resources["DarkGreyBlue"]
				};
				createdDateLabel.SetBinding(Label.TextProperty, new Binding("OrderDate"));
				var orderDateLayout = new StackLayout
				{
					Spacing = 0,
					Children =
					{
						new Label { FontFamily = (string)App.Current.Resources["KhulaSemiBold"], FontSize = 17, HorizontalTextAlignment = TextAlignment.Start, Text = Translate("HomaMaincategoryPage_OrderDateTitle"), TextColor = (Color)App.Current.Resources["Titlegreyish"] },
						createdDateLabel
					}
				};
				// Add(view, left, top) puts the date block in column 0, row 0; the total goes in
				// column 1, row 0.
				grid.Children.Add(orderDateLayout, 0, 0);

				var orderTotalLabel = new Label
				{
					FontFamily = (string)App.Current.Resources["LatoRegular"],
					FontSize = 15,
					HorizontalTextAlignment = TextAlignment.End,
					TextColor = (Color)App.Current.Resources["DarkGreyBlue"]
				};
				// N formats with the current culture's grouping and two decimals, so a total of
				// 1234.5 shows as "Rs. 1,234.50" under a culture using comma separators.
				orderTotalLabel.SetBinding(Label.TextProperty, new Binding("OrderTotal", stringFormat: "Rs. {0:N}"));
				var totalLayout = new StackLayout
				{
					Spacing = 0,
					Children =
					{
						new Label { FontFamily = (string)App.Current.Resources["KhulaSemiBold"], FontSize = 17, HorizontalTextAlignment = TextAlignment.End, Text = Translate("HomaMaincategoryPage_TotalTitle"), TextColor = (Color)App.Current.Resources["Titlegreyish"] },
						orderTotalLabel
					}
				};
				grid.Children.Add(totalLayout, 1, 0);

				var orderTypeLabel = new Label
				{
					FontFamily = (string)App.Current.Resources["LatoRegular"],
					FontSize = 15,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = (Color)App.Current.Resources["colorOrderTypeValue"]
				};
				orderTypeLabel.SetBinding(Label.TextProperty, new Binding("OrderType"));
				var orderTypeLayout = new StackLayout
				{
					Spacing = 0,
					Margin = new Thickness(0, 15, 0, 0),
					Children =
					{
						new Label { FontFamily = (string)App.Current.Resources["KhulaSemiBold"], FontSize = 17, HorizontalTextAlignment = TextAlignment.Start, Text = Translate("HomaMaincategoryPage_OrderTypeTitle"), TextColor = (Color)App.Current.Resources["Titlegreyish"] },
						orderTypeLabel
					}
				};
				grid.Children.Add(orderTypeLayout, 0, 1);

				var orderStatusLabel = new Label
				{
					FontFamily = (string)App.Current.Resources["KhulaBold"],
					FontSize = 17,
					HorizontalTextAlignment = TextAlignment.End
				};
				orderStatusLabel.SetBinding(Label.TextProperty, new Binding("OrderStatusString"));
				// Text and color are bound to different properties: the status text shows
				// OrderStatusString, and the converter maps OrderStatus to the text color.
				orderStatusLabel.SetBinding(Label.TextColorProperty, new Binding("OrderStatus", converter: (IValueConverter)App.Current.Resources["OrderStatusToTextColorConverter"]));
				var statusLayout = new StackLayout
				{
					Spacing = 0,
					Margin = new Thickness(0, 15, 0, 0),
					Children =
					{
						new Label { FontFamily = (string)App.Current.Resources["KhulaSemiBold"], FontSize = 17, HorizontalTextAlignment = TextAlignment.End, Text = Translate("HomaMaincategoryPage_StatusTitle"), TextColor = (Color)App.Current.Resources["Titlegreyish"] },
						orderStatusLabel
					}
				};
				grid.Children.Add(statusLayout, 1, 1);

				var container = new StackLayout
				{
					Children =
					{
						orderNumberLabel,
						grid,
						new BoxView
						{
							Margin = new Thickness(0, 0, 0, 10),
							BackgroundColor = new Color(0.8117647171020508, 0.8117647171020508, 0.8117647171020508, 0.8117647171020508),
							HeightRequest = 1
						}
					}
				};

				var tapGesture = new TapGestureRecognizer();
				// FindAncestor walks up from the cell to the enclosing HomaMaincategoryPage, so
				// the command is read from the page's BindingContext and not from the order item.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OrderItemTappedCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(HomaMaincategoryPage))));
				// The "." path passes the whole order item as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				container.GestureRecognizers.Add(tapGesture);

				return new ViewCell { View = container };
			}

			private static string Translate(string key)
			{
				// Calls the markup extension directly from code, passes a null service provider,
				// and casts its result to string.
				return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
			}
		}
	}
}
