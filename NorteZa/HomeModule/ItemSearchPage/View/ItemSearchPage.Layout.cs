/*
 * Builds the search page in code: a header with a cart badge and an autocomplete box, a filter
 * button, and an infinitely scrolling item list, all bound to view-model properties by name.
 */
using NorteZa.Helpers.Converters;
using NorteZa.HomeModule.ItemSearchPage.Model;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using NorteZa.Resx;
using NorteZa.Utills;
using Syncfusion.SfAutoComplete.XForms;
using System;
using System.ComponentModel;
using System.Linq;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    public partial class ItemSearchPage : ContentPage
    {
        /// <summary>
        /// Each InitializeComponent call overwrites this, so it points at the most recently built
        /// page.
        /// </summary>
        public static ItemSearchPage currentPage;
        public static SfAutoComplete searchBar;

        private void InitializeComponent()
        {
            var itemNotAvailableFormatter = new ItemNotAvailableFormatter();

            NavigationPage.SetHasNavigationBar(this, false);
            Resources.Add("StringToTextDecoratorConverter", new StringToTextDecoratorConverter());
            Resources.Add("StringNullOrEmptyBoolConverter", new StringNullOrEmptyBoolConverter());
            Resources.Add("StringToTextColorConverter", new StringToTextColorConverter());
            Resources.Add("InverseBoolConverter", new InverseBoolConverter());
            Resources.Add("ItemNotAvailableFormatter", itemNotAvailableFormatter);

            // Header: logo, cart total and cart button
            var logoImage = new Image
            {
                Margin = new Thickness(10, 10, 0, 20),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                Scale = 1,
                Source = "Homepage_RentenorLogo_top.png"
            };
            var homeTap = new TapGestureRecognizer();
            homeTap.SetBinding(TapGestureRecognizer.CommandProperty, "HomeCommandClicked");
            logoImage.GestureRecognizers.Add(homeTap);

            var currencySpan = new Span
            {
                FontFamily = (string)Application.Current.Resources["LatoRegular"],
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = "Rs. ",
                TextColor = Color.White
            };
            var totalSpan = new Span
            {
                FontFamily = (string)Application.Current.Resources["LatoRegular"],
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.White
            };
            totalSpan.SetBinding(Span.TextProperty, new Binding("Total", stringFormat: "{0:N}"));

            var totalLabel = new Label
            {
                FormattedText = new FormattedString { Spans = { currencySpan, totalSpan } }
            };
            var totalLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 15),
                Children = { totalLabel }
            };

            var cartImage = new Image
            {
                Margin = new Thickness(0, 10, 10, 20),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                Source = "Home_Cart.png"
            };
            AbsoluteLayout.SetLayoutBounds(cartImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(cartImage, AbsoluteLayoutFlags.All);

            var cartCountButton = new Button
            {
                BackgroundColor = Color.Red,
                BorderColor = Color.Transparent,
                BorderWidth = 0,
                CornerRadius = Device.RuntimePlatform == Device.Android ? 18 : Device.RuntimePlatform == Device.iOS ? 9 : 0,
                InputTransparent = true,
                TextColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(cartCountButton, new Rectangle(0.95, 0.1, 18, 18));
            AbsoluteLayout.SetLayoutFlags(cartCountButton, AbsoluteLayoutFlags.PositionProportional);
            cartCountButton.SetBinding(VisualElement.IsVisibleProperty, "IsCartCountVisible");
            cartCountButton.SetBinding(Button.TextProperty, new Binding("CartCount",
                converter: (IValueConverter)Application.Current.Resources["StringToTitleCaseConverter"]));

            var cartLayout = new AbsoluteLayout { Children = { cartImage, cartCountButton } };
            var cartTap = new TapGestureRecognizer();
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, "CartTappedCommand");
            cartLayout.GestureRecognizers.Add(cartTap);

            var headerRightLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { totalLayout, cartLayout }
            };

            // Search bar
            var backImage = new Image
            {
                Margin = new Thickness(5, 0, 0, 0),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                Source = "back_arrow.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 30
            };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateBackCommand");
            backImage.GestureRecognizers.Add(backTap);

            var autoComplete = new SfAutoComplete
            {
                BackgroundColor = Color.White,
                FontFamily = (string)Application.Current.Resources["KhulaRegular"],
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                Margin = new Thickness(-10, 0, 0, 0),
                DropDownItemHeight = 40,
                AutoCompleteMode = AutoCompleteMode.SuggestAppend,
                SuggestionBoxPlacement = SuggestionBoxPlacement.Bottom,
                SuggestionMode = SuggestionMode.Contains,
                Watermark = "What are you looking for?",
                WatermarkColor = Color.Gray
            };
            autoComplete.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
            autoComplete.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 0d);
            autoComplete.SetValue(UXDivers.Grial.SearchBarProperties.BorderColorProperty, Color.Transparent);
            autoComplete.SetValue(UXDivers.Grial.SearchBarProperties.BorderWidthProperty, 0f);
            autoComplete.SetValue(UXDivers.Grial.SearchBarProperties.FieldBackgroundColorProperty, Color.White);
            autoComplete.SetValue(UXDivers.Grial.SearchBarProperties.IconColorProperty, Color.FromHex("#171E2F"));
            autoComplete.Completed += searchBar_Completed;
            autoComplete.SetBinding(SfAutoComplete.SelectedItemProperty, "SearchString");
            autoComplete.SetBinding(SfAutoComplete.DataSourceProperty, "ItemListView", BindingMode.TwoWay);
            autoComplete.ValueChanged += searchBar_ValueChanged;

            var focusTrigger = new DataTrigger(typeof(SfAutoComplete))
            {
                Binding = new Binding("IsSearchBarFocused"),
                Value = "True"
            };
            focusTrigger.EnterActions.Add(new FocusTriggerAction { Focused = true });
            focusTrigger.ExitActions.Add(new FocusTriggerAction { Focused = false });
            autoComplete.Triggers.Add(focusTrigger);

            var unfocusedTrigger = new EventTrigger { Event = "Unfocused" };
            unfocusedTrigger.Actions.Add(new UnfocusedTriggerAction());
            autoComplete.Triggers.Add(unfocusedTrigger);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("currentPage", this);
            nameScope.RegisterName("searchBar", autoComplete);
            currentPage = this;
            searchBar = autoComplete;

            var searchGrid = new Grid
            {
                Margin = 0,
                Padding = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            searchGrid.Children.Add(backImage, 0, 0);
            searchGrid.Children.Add(autoComplete, 1, 0);

            var searchFrame = new Frame
            {
                Padding = 0,
                BackgroundColor = Color.White,
                BorderColor = Color.White,
                HasShadow = false,
                CornerRadius = 0,
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = searchGrid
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
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            headerGrid.Children.Add(logoImage, 0, 0);
            headerGrid.Children.Add(headerRightLayout, 1, 0);
            Grid.SetColumnSpan(headerRightLayout, 2);
            headerGrid.Children.Add(searchFrame, 0, 2);
            Grid.SetColumnSpan(searchFrame, 3);

            var headerContentLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#60BA46"),
                Children = { headerGrid }
            };
            var headerLayout = new StackLayout { Children = { headerContentLayout } };

            // Filter button
            var filterLabel = new Label
            {
                Text = "Filter",
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            filterLabel.SetDynamicResource(Label.TextColorProperty, "KellsGreen");

            var filterImage = new Image
            {
                Source = "ItemSearchPage_FilterIage.png",
                Aspect = Aspect.AspectFit,
                WidthRequest = 24
            };

            var filterGrid = new Grid
            {
                Padding = 3,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            filterGrid.Children.Add(filterLabel, 0, 0);
            filterGrid.Children.Add(filterImage, 1, 0);

            var filterFrame = new Frame
            {
                BackgroundColor = Color.White,
                HeightRequest = 35,
                WidthRequest = 90,
                Padding = new Thickness(10, 4, 10, 4),
                Margin = new Thickness(0, 10, 16, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HasShadow = false,
                Content = filterGrid
            };
            filterFrame.SetDynamicResource(Frame.BorderColorProperty, "KellsGreen");
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "PriceFilterTappedCommand");
            filterFrame.GestureRecognizers.Add(filterTap);

            // Item list
            var itemNotAvailableLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["KhulaRegular"],
                FontSize = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#CFCFCF")
            };
            itemNotAvailableLabel.SetBinding(VisualElement.IsVisibleProperty, "IsFooterVisible");
            itemNotAvailableLabel.SetBinding(Label.TextProperty, new Binding("CategoryName",
                converter: itemNotAvailableFormatter,
                converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "ItemSearchPage_ItemNotAvailableString" }).ProvideValue(null)));

            var footerGrid = new Grid
            {
                Padding = 12,
                Children = { itemNotAvailableLabel }
            };

            var itemListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0, 10, 0, 0),
                HasUnevenRows = true
            };
            itemListView.SetBinding(ListView.ItemsSourceProperty, "ItemList");
            itemListView.RowHeight = -1;
            itemListView.SelectionMode = ListViewSelectionMode.None;
            itemListView.SeparatorColor = Color.Black;
            itemListView.SeparatorVisibility = SeparatorVisibility.Default;

            var infiniteScroll = new InfiniteScrollBehavior();
            infiniteScroll.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, "IsBusy");
            itemListView.Behaviors.Add(infiniteScroll);

            itemListView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            itemListView.Footer = footerGrid;

            var bodyGrid = new Grid
            {
                Margin = 0,
                Padding = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            bodyGrid.Children.Add(filterFrame, 0, 0);
            bodyGrid.Children.Add(itemListView, 0, 1);

            var bodyLayout = new StackLayout
            {
                Spacing = 0,
                Children = { bodyGrid }
            };

            // Page
            var pageGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            pageGrid.Children.Add(headerLayout, 0, 0);
            pageGrid.Children.Add(bodyLayout, 0, 1);

            var rootGrid = new Grid
            {
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 30, 0, 0) : new Thickness(0),
                Children = { pageGrid }
            };

            Content = rootGrid;
        }
    }
}
