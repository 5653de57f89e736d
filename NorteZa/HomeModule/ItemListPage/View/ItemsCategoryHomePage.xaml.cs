/*
 * Builds the category page in code: a green header with logo, cart total, count badge and a search
 * bar whose overlay routes taps to ItemSearchTappedCommand, then a title bar, a horizontal row of
 * subcategory chips and an infinite-scrolling item list bound to Items.
 */
using System;
using System.Linq;
using NorteZa.Helpers.Converters;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Resx;
using NorteZa.Utills;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemListPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsCategoryHomePage : ContentPage
    {
        private ItemsCategoryHomePage currentPage;
        /// <summary>
        /// Subcategory row, filled from CategoryList through LoadCategoryTemplate.
        /// </summary>
        private StackLayout BreadcrumbsStack;

        public ItemsCategoryHomePage()
        {
            // Calls the private builder below, so the page is assembled in code.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole page in code, registering converters first so the item templates can
        /// look them up by key.
        /// </summary>
        private void InitializeComponent()
        {
            currentPage = this;

            BackgroundColor = Color.FromHex("#60BA46");
            NavigationPage.SetHasNavigationBar(this, false);
            Resources.Add("StringToTextDecoratorConverter", new StringToTextDecoratorConverter());
            Resources.Add("StringNullOrEmptyBoolConverter", new StringNullOrEmptyBoolConverter());
            Resources.Add("StringToTextColorConverter", new StringToTextColorConverter());
            Resources.Add("InverseBoolConverter", new InverseBoolConverter());

            var pageGrid = new Grid
            {
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0)
            };

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Header
            var headerStack = new StackLayout();
            Grid.SetRow(headerStack, 0);

            var headerBackground = new StackLayout
            {
                BackgroundColor = Color.FromHex("#60BA46")
            };

            var headerGrid = new Grid
            {
                Margin = new Thickness(16, 14, 16, 16),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var logoImage = new Image
            {
                Margin = new Thickness(0, 10, 0, 20),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Source = "Homepage_RentenorLogo_top.png"
            };
            Grid.SetRow(logoImage, 0);
            Grid.SetColumn(logoImage, 0);
            var homeTap = new TapGestureRecognizer();
            homeTap.SetBinding(TapGestureRecognizer.CommandProperty, "HomeCommandClicked");
            logoImage.GestureRecognizers.Add(homeTap);
            headerGrid.Children.Add(logoImage);

            var cartSummaryStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(cartSummaryStack, 0);
            Grid.SetColumn(cartSummaryStack, 1);
            Grid.SetColumnSpan(cartSummaryStack, 2);

            var totalStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 15)
            };

            var totalText = new FormattedString();
            totalText.Spans.Add(new Span
            {
                FontFamily = (string)Application.Current.Resources["LatoRegular"],
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = "Rs. ",
                TextColor = Color.White
            });
            var totalSpan = new Span
            {
                FontFamily = (string)Application.Current.Resources["LatoRegular"],
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            totalSpan.SetBinding(Span.TextProperty, new Binding("Total", stringFormat: "{0:N}"));
            totalSpan.TextColor = Color.White;
            totalText.Spans.Add(totalSpan);

            totalStack.Children.Add(new Label { FormattedText = totalText });
            cartSummaryStack.Children.Add(totalStack);

            var cartLayout = new AbsoluteLayout();
            var cartTap = new TapGestureRecognizer();
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, "CartTappedCommand");
            cartLayout.GestureRecognizers.Add(cartTap);

            var cartImage = new Image
            {
                Margin = new Thickness(0, 10, 10, 20),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                Source = "Home_Cart.png"
            };
            AbsoluteLayout.SetLayoutBounds(cartImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(cartImage, AbsoluteLayoutFlags.All);
            cartLayout.Children.Add(cartImage);

            var cartCountButton = new Button
            {
                BackgroundColor = Color.Red,
                BorderColor = Color.Transparent,
                BorderWidth = 0
            };
            AbsoluteLayout.SetLayoutBounds(cartCountButton, new Rectangle(0.95, 0.1, 18, 18));
            AbsoluteLayout.SetLayoutFlags(cartCountButton, AbsoluteLayoutFlags.PositionProportional);
            if (Device.RuntimePlatform == Device.Android)
                cartCountButton.CornerRadius = 18;
            else if (Device.RuntimePlatform == Device.iOS)
                cartCountButton.CornerRadius = 9;
            cartCountButton.InputTransparent = true;
            cartCountButton.SetBinding(VisualElement.IsVisibleProperty, "IsCartCountVisible");
            cartCountButton.SetBinding(Button.TextProperty, new Binding("CartItemCount",
                converter: (IValueConverter)Application.Current.Resources["StringToTitleCaseConverter"]));
            cartCountButton.TextColor = Color.White;
            cartLayout.Children.Add(cartCountButton);

            cartSummaryStack.Children.Add(cartLayout);
            headerGrid.Children.Add(cartSummaryStack);

            // Search
            var searchGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(searchGrid, 2);
            Grid.SetColumn(searchGrid, 0);
            Grid.SetColumnSpan(searchGrid, 3);

            var searchBar = new SearchBar();
            Grid.SetRow(searchBar, 0);
            Grid.SetColumn(searchBar, 0);
            Grid.SetColumnSpan(searchBar, 2);
            searchBar.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
            searchBar.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 0d);
            searchBar.SetValue(SearchBarProperties.BorderColorProperty, Color.Transparent);
            searchBar.SetValue(SearchBarProperties.BorderWidthProperty, 0f);
            searchBar.SetValue(SearchBarProperties.FieldBackgroundColorProperty, Color.White);
            searchBar.SetValue(SearchBarProperties.IconColorProperty, Color.FromHex("#171E2F"));
            searchBar.BackgroundColor = Color.White;
            searchBar.SetDynamicResource(SearchBar.CancelButtonColorProperty, "BaseTextColor");
            searchBar.FontFamily = (string)Application.Current.Resources["KhulaRegular"];
            searchBar.FontSize = 14;
            searchBar.HeightRequest = 40;
            searchBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchBar.HorizontalTextAlignment = TextAlignment.Center;
            searchBar.Placeholder = "What are you looking for?";
            searchBar.PlaceholderColor = Color.Gray;
            searchBar.TextColor = Color.Black;
            searchBar.VerticalOptions = LayoutOptions.Center;
            searchBar.VerticalTextAlignment = TextAlignment.Center;
            searchBar.WidthRequest = 300;
            searchBar.SetBinding(SearchBar.TextProperty, "SearchString", BindingMode.TwoWay);
            searchGrid.Children.Add(searchBar);

            var searchOverlay = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumnSpan(searchOverlay, 3);
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "ItemSearchTappedCommand");
            searchOverlay.GestureRecognizers.Add(searchTap);
            searchGrid.Children.Add(searchOverlay);

            headerGrid.Children.Add(searchGrid);
            headerBackground.Children.Add(headerGrid);
            headerStack.Children.Add(headerBackground);
            contentGrid.Children.Add(headerStack);

            // Body
            var bodyStack = new StackLayout
            {
                Spacing = 0
            };
            Grid.SetRow(bodyStack, 1);

            var titleBar = new StackLayout
            {
                Padding = new Thickness(10, 5, 0, 0),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal
            };

            var backButton = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.NavigateBackCommand", source: this));
            backButton.HeightRequest = 30;
            backButton.Source = "back_arrow.png";
            backButton.WidthRequest = 30;
            titleBar.Children.Add(backButton);

            var titleLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["LatoBold"],
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                InputTransparent = true
            };
            titleLabel.SetBinding(Label.TextProperty, "CategoryTitle");
            titleLabel.TextColor = Color.FromHex("#334A5E");
            titleLabel.TranslationX = -30;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleBar.Children.Add(titleLabel);

            bodyStack.Children.Add(titleBar);

            var breadcrumbsContainer = new StackLayout
            {
                Margin = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android
                    ? new Thickness(5, 2, 5, 2)
                    : new Thickness(0)
            };

            var breadcrumbsScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };

            BreadcrumbsStack = new StackLayout();
            BreadcrumbsStack.SetBinding(BindableLayout.ItemsSourceProperty, "CategoryList");
            BreadcrumbsStack.Orientation = StackOrientation.Horizontal;
            BindableLayout.SetItemTemplate(BreadcrumbsStack, new DataTemplate(LoadCategoryTemplate));

            breadcrumbsScroll.Content = BreadcrumbsStack;
            breadcrumbsContainer.Children.Add(breadcrumbsScroll);
            bodyStack.Children.Add(breadcrumbsContainer);

            var itemsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true
            };
            itemsList.SetBinding(ListView.ItemsSourceProperty, "Items");
            itemsList.RowHeight = -1;
            itemsList.SelectionMode = ListViewSelectionMode.None;
            itemsList.SeparatorColor = Color.Black;
            itemsList.SeparatorVisibility = SeparatorVisibility.Default;

            var infiniteScroll = new InfiniteScrollBehavior();
            infiniteScroll.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, "IsBusy");
            itemsList.Behaviors.Add(infiniteScroll);

            itemsList.ItemTemplate = new DataTemplate(LoadItemTemplate);
            bodyStack.Children.Add(itemsList);

            contentGrid.Children.Add(bodyStack);
            pageGrid.Children.Add(contentGrid);
            Content = pageGrid;
        }
    }
}
