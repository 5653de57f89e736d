namespace NorteZa.HomeModule.ItemSearchPage.View {
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using FFImageLoading.Forms;
    using UXDivers.Grial;

    public partial class ItemSearchPage : ContentPage {

        private sealed partial class aga {

            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, new Xamarin.Forms.Internals.NameScope());

                object currentPage = FindCurrentPage();

                var card = new CardView();
                card.SetValue(CardView.PaddingProperty, new Thickness(10));
                card.SetValue(CardView.HasShadowProperty, false);

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemTappedCommand", source: currentPage));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                card.GestureRecognizers.Add(tap);

                var mainGrid = new Grid();
                mainGrid.ColumnSpacing = 10;
                mainGrid.RowSpacing = 0;
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.3, GridUnitType.Star) });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Product image
                var imageCard = new CardView();
                imageCard.SetValue(Grid.ColumnProperty, 0);
                imageCard.SetValue(CardView.PaddingProperty, new Thickness(0));
                imageCard.SetValue(CardView.CornerRadiusProperty, 5d);
                imageCard.SetValue(CardView.HasShadowProperty, false);

                var imageLayout = new AbsoluteLayout();
                var itemImage = new CachedImage();
                AbsoluteLayout.SetLayoutBounds(itemImage, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(itemImage, AbsoluteLayoutFlags.All);
                itemImage.SetValue(CachedImage.AspectProperty, Aspect.AspectFit);
                itemImage.HeightRequest = 105;
                itemImage.SetBinding(CachedImage.SourceProperty, new Binding("ItemImage"));
                itemImage.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.LoadingImage", source: currentPage));
                imageLayout.Children.Add(itemImage);
                imageCard.Children.Add(imageLayout);
                mainGrid.Children.Add(imageCard);

                // Item details
                var detailsLayout = new StackLayout();
                detailsLayout.SetValue(Grid.ColumnProperty, 1);
                detailsLayout.Spacing = 0;

                var nameLabel = new Label();
                nameLabel.FontFamily = (string)GetStaticResource("KhulaSemiBold");
                nameLabel.FontSize = 15;
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.MaxLines = 2;
                nameLabel.SetBinding(Label.TextProperty, new Binding("ItemName"));
                nameLabel.TextColor = (Color)GetStaticResource("DisabledLabelColor");
                detailsLayout.Children.Add(nameLabel);

                var priceLabel = new Label();
                priceLabel.Margin = new Thickness(0, 20, 0, 0);
                priceLabel.SetBinding(Label.TextDecorationsProperty, new Binding("PromotionPrice", converter: (IValueConverter)GetStaticResource("StringToTextDecoratorConverter")));

                var priceText = new FormattedString();

                var priceSpan = new Span();
                priceSpan.FontAttributes = FontAttributes.Bold;
                priceSpan.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Span));
                priceSpan.SetBinding(Span.TextProperty, new Binding("ItemPrice"));
                priceSpan.SetBinding(Span.TextColorProperty, new Binding("PromotionPrice", converter: (IValueConverter)GetStaticResource("StringToTextColorConverter")));
                priceSpan.SetBinding(Span.TextDecorationsProperty, new Binding("PromotionPrice", converter: (IValueConverter)GetStaticResource("StringToTextDecoratorConverter")));
                priceText.Spans.Add(priceSpan);

                var priceSeparatorSpan = new Span();
                priceSeparatorSpan.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Span));
                priceSeparatorSpan.Text = "/";
                priceSeparatorSpan.TextColor = (Color)GetStaticResource("DisabledLabelColor");
                priceSeparatorSpan.SetBinding(Span.TextDecorationsProperty, new Binding("PromotionPrice", converter: (IValueConverter)GetStaticResource("StringToTextDecoratorConverter")));
                priceText.Spans.Add(priceSeparatorSpan);

                var priceWeightSpan = new Span();
                priceWeightSpan.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Span));
                priceWeightSpan.SetBinding(Span.TextProperty, new Binding("ItemWeight"));
                priceWeightSpan.TextColor = (Color)GetStaticResource("DisabledLabelColor");
                priceWeightSpan.SetBinding(Span.TextDecorationsProperty, new Binding("PromotionPrice", converter: (IValueConverter)GetStaticResource("StringToTextDecoratorConverter")));
                priceText.Spans.Add(priceWeightSpan);

                priceLabel.FormattedText = priceText;
                detailsLayout.Children.Add(priceLabel);

                var promoPriceLabel = new Label();
                promoPriceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PromotionPrice", converter: (IValueConverter)GetStaticResource("StringNullOrEmptyBoolConverter")));

                var promoPriceText = new FormattedString();

                var promoPriceSpan = new Span();
                promoPriceSpan.FontFamily = (string)GetStaticResource("LatoBold");
                promoPriceSpan.FontSize = 21;
                promoPriceSpan.SetBinding(Span.TextProperty, new Binding("PromotionPrice"));
                promoPriceSpan.TextColor = (Color)GetStaticResource("EldarenGreen");
                promoPriceText.Spans.Add(promoPriceSpan);

                var promoSeparatorSpan = new Span();
                promoSeparatorSpan.FontFamily = (string)GetStaticResource("LatoRegular");
                promoSeparatorSpan.FontSize = 15;
                promoSeparatorSpan.Text = "/";
                promoSeparatorSpan.TextColor = (Color)GetStaticResource("DisabledLabelColor");
                promoPriceText.Spans.Add(promoSeparatorSpan);

                var promoWeightSpan = new Span();
                promoWeightSpan.FontFamily = (string)GetStaticResource("LatoRegular");
                promoWeightSpan.FontSize = 15;
                promoWeightSpan.SetBinding(Span.TextProperty, new Binding("ItemWeight"));
                promoWeightSpan.TextColor = (Color)GetStaticResource("DisabledLabelColor");
                promoPriceText.Spans.Add(promoWeightSpan);

                promoPriceLabel.FormattedText = promoPriceText;
                detailsLayout.Children.Add(promoPriceLabel);

                var outOfStockLabel = new Label();
                outOfStockLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsItemAvailable", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));
                outOfStockLabel.Text = "Out of stock";
                outOfStockLabel.TextColor = Color.FromRgb(237, 29, 36);
                detailsLayout.Children.Add(outOfStockLabel);

                mainGrid.Children.Add(detailsLayout);

                // Promotion banner
                var promoView = new ContentView();
                promoView.Margin = new Thickness(0, 5, 0, 0);
                promoView.SetValue(Grid.RowProperty, 1);
                promoView.SetValue(Grid.ColumnProperty, 0);
                promoView.SetValue(Grid.ColumnSpanProperty, 2);
                promoView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPromotionApplicable"));

                var promoStack = new StackLayout();
                promoStack.Padding = new Thickness(5);

                var promoOuterGrid = new Grid();
                promoOuterGrid.BackgroundColor = Color.White;

                var promoBorder = new BoxView();
                promoBorder.BackgroundColor = Color.Transparent;
                promoBorder.CornerRadius = new CornerRadius(5);

                var nexusBorderTrigger = new DataTrigger(typeof(BoxView));
                nexusBorderTrigger.Binding = new Binding("PromotionName", BindingMode.OneWay);
                nexusBorderTrigger.Value = "Nexus Deals";
                nexusBorderTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("NexusBlue") });
                promoBorder.Triggers.Add(nexusBorderTrigger);

                var rentenorBorderTrigger = new DataTrigger(typeof(BoxView));
                rentenorBorderTrigger.Binding = new Binding("PromotionName", BindingMode.OneWay);
                rentenorBorderTrigger.Value = "Rentenor Deals";
                rentenorBorderTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
                promoBorder.Triggers.Add(rentenorBorderTrigger);

                promoOuterGrid.Children.Add(promoBorder);

                var promoInnerGrid = new Grid();
                promoInnerGrid.Margin = new Thickness(2);

                var promoBackground = new BoxView();
                promoBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "PromoBackgroundColor");
                promoBackground.CornerRadius = new CornerRadius(4);
                promoInnerGrid.Children.Add(promoBackground);

                var promoTextStack = new StackLayout();
                promoTextStack.Spacing = 0;

                var promoTitleLabel = new Label();
                promoTitleLabel.VerticalTextAlignment = TextAlignment.Center;
                promoTitleLabel.SetDynamicResource(Label.TextColorProperty, "NexusBlue");
                promoTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "KhulaBold");
                promoTitleLabel.SetDynamicResource(Label.FontSizeProperty, "LabelSizeProTitle");
                promoTitleLabel.Padding = new Thickness(5, 5, 0, 0);

                var promoTitleText = new FormattedString();
                var discountSpan = new Span();
                discountSpan.SetBinding(Span.TextProperty, new Binding("ItemDiscountLbl"));
                promoTitleText.Spans.Add(discountSpan);
                var promotionNameSpan = new Span();
                promotionNameSpan.SetBinding(Span.TextProperty, new Binding("PromotionName"));
                promoTitleText.Spans.Add(promotionNameSpan);
                promoTitleLabel.FormattedText = promoTitleText;

                var promoTitleTrigger = new DataTrigger(typeof(Label));
                promoTitleTrigger.Binding = new Binding("PromotionName");
                promoTitleTrigger.Value = "Rentenor Deals";
                promoTitleTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("EldarenGreen") });
                promoTitleLabel.Triggers.Add(promoTitleTrigger);

                promoTextStack.Children.Add(promoTitleLabel);

                var promoMessageLabel = new Label();
                promoMessageLabel.SetBinding(Label.TextProperty, new Binding("PromotionMessage"));
                promoMessageLabel.SetDynamicResource(Label.FontFamilyProperty, "KhulaSemiBold");
                promoMessageLabel.SetDynamicResource(Label.TextColorProperty, "NexusBlue");
                promoMessageLabel.VerticalTextAlignment = TextAlignment.Center;
                promoMessageLabel.Margin = new Thickness(0, -5, 0, 0);
                promoMessageLabel.Padding = new Thickness(5, 0, 5, 0);

                var promoMessageTrigger = new DataTrigger(typeof(Label));
                promoMessageTrigger.Binding = new Binding("PromotionName");
                promoMessageTrigger.Value = "Rentenor Deals";
                promoMessageTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("GrayBluePromoText") });
                promoMessageLabel.Triggers.Add(promoMessageTrigger);

                promoTextStack.Children.Add(promoMessageLabel);
                promoInnerGrid.Children.Add(promoTextStack);
                promoOuterGrid.Children.Add(promoInnerGrid);
                promoStack.Children.Add(promoOuterGrid);
                promoView.Content = promoStack;
                mainGrid.Children.Add(promoView);

                card.Children.Add(mainGrid);
                cell.View = card;
                return cell;
            }

            private object FindCurrentPage() {
                foreach (var value in parentValues) {
                    if (value is BindableObject bindable) {
                        var scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName("currentPage");
                        if (found != null) {
                            return found;
                        }
                    }
                }
                throw new InvalidOperationException("Can not find the object referenced by currentPage");
            }

            private object GetStaticResource(string key) {
                foreach (var value in parentValues) {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var found)) {
                        return found;
                    }
                    if (value is ResourceDictionary dictionary && dictionary.TryGetValue(key, out found)) {
                        return found;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue)) {
                    return applicationValue;
                }
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
