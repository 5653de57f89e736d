/*
 * Builds in code the row layout for a notification list and sets up the page that shows that list.
 * The constructor stores the list and gives it to stackView as its items source. Each row reads
 * its text, colour, icon and IsSelected from its own notification item. Its tap and remove
 * commands come from the page's BindingContext. Converters and font names are looked up in the
 * page's resources first, then in the application's.
 */
using FFImageLoading.Forms;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Menu.View;
using NorteZa.Order.Model;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    public partial class HomaMaincategoryPage : ContentPage
    {
        object NotificationList;
        public HomaMaincategoryPage(object notificationList)
        {
            NotificationList = notificationList;
            // InitializeComponent must run before Table and stackView are used, because it creates
            // those named elements from the XAML. Reading them earlier would hit null fields.
            InitializeComponent();
            Table.IsVisible = true;
            // The argument must be an IEnumerable or null. Any other object throws
            // InvalidCastException here.
            stackView.ItemsSource = (System.Collections.IEnumerable)notificationList;
        }

        /// <summary>
        /// Each read creates a new DataTemplate, which calls CreateNotificationItem once for every
        /// row it builds.
        /// </summary>
        private DataTemplate NotificationItemTemplate => new DataTemplate(CreateNotificationItem);

        /// <summary>
        /// Page-level resources take priority over application-wide ones with the same key. When
        /// neither has the key, the method returns null, so the casts at the call sites receive
        /// null rather than throwing. A resource of the wrong type does make those casts throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private object CreateNotificationItem()
        {
            var tapGesture = new TapGestureRecognizer();
            // Setting source to this resolves the path against the page rather than the row, so
            // the command comes from the page's BindingContext. The "." binding on the next line
            // passes the row's own notification item as the parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NotificationItemTappedCommand", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var itemGrid = new Grid
            {
                Padding = new Thickness(20, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The row background follows the item's IsSelected value through the converter stored
            // under that key.
            itemGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectNotificationColorConverter")));
            // There are four auto-height rows: header, message, date and separator.
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The header has three columns: the dot column and the menu column size to their
            // content, and the title takes the remaining width.
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var unreadGrid = new Grid
            {
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10)
            };
            Grid.SetColumn(unreadGrid, 0);
            // The red dot's visibility is IsSelected passed through the converter found under this
            // key.
            unreadGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            unreadGrid.Children.Add(new Image { Source = "red_dot.png" });
            headerGrid.Children.Add(unreadGrid);

            var titleStack = new StackLayout { Margin = new Thickness(0, 5) };
            Grid.SetColumn(titleStack, 1);

            var titleGrid = new Grid { ColumnSpacing = 0 };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 25,
                HeightRequest = 25
            };
            Grid.SetColumn(iconImage, 0);
            iconImage.SetBinding(CachedImage.SourceProperty, new Binding("notificationIcon"));
            // Visibility is bound to the same notificationIcon string as the source. When the
            // image is hidden, the Auto-width icon column collapses and the header label moves
            // left.
            iconImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("notificationIcon", converter: (IValueConverter)FindResource("StringNullOrEmptyBoolConverter")));
            titleGrid.Children.Add(iconImage);

            var headerLabel = new Label
            {
                FontFamily = (string)FindResource("KhulaSemiBold"),
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2
            };
            Grid.SetColumn(headerLabel, 1);
            headerLabel.SetBinding(Label.TextProperty, new Binding("notificationHeader"));
            // The header colour comes from each item, unlike the message and date labels, which
            // use fixed colours.
            headerLabel.SetBinding(Label.TextColorProperty, new Binding("headerColor"));
            titleGrid.Children.Add(headerLabel);

            titleStack.Children.Add(titleGrid);
            headerGrid.Children.Add(titleStack);

            var menuGrid = new Grid
            {
                Margin = new Thickness(0, 5),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(menuGrid, 2);

            var menuButton = new ImageButton
            {
                Source = "kebab_menu.png",
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            // Like the tap command, this binding resolves against the page, so every row calls the
            // page's RemoveNotificationCommand and passes its own item as the parameter.
            menuButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.RemoveNotificationCommand", source: this));
            menuButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            menuGrid.Children.Add(menuButton);
            headerGrid.Children.Add(menuGrid);

            itemGrid.Children.Add(headerGrid);

            var messageLabel = new Label
            {
                FontFamily = (string)FindResource("KhulaRegular"),
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#334A5E"),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2
            };
            Grid.SetRow(messageLabel, 1);
            messageLabel.SetBinding(Label.TextProperty, new Binding("message"));
            itemGrid.Children.Add(messageLabel);

            var dateLabel = new Label
            {
                FontFamily = (string)FindResource("KhulaRegular"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#ABABAB")
            };
            Grid.SetRow(dateLabel, 2);
            dateLabel.SetBinding(Label.TextProperty, new Binding("date"));
            itemGrid.Children.Add(dateLabel);

            var separator = new BoxView
            {
                BackgroundColor = Color.FromHex("#CFCFCFCF"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            };
            // The separator sits in the last auto row. End alignment keeps it at the bottom of
            // each row.
            Grid.SetRow(separator, 3);
            itemGrid.Children.Add(separator);

            var itemStack = new StackLayout();
            // The tap recognizer is attached to the outer stack that wraps the whole item grid, so
            // it covers the full row area.
            itemStack.GestureRecognizers.Add(tapGesture);
            itemStack.Children.Add(itemGrid);

            // The row is wrapped in a ContentView, which is what the DataTemplate returns as the
            // visual for each item.
            return new ContentView { Content = itemStack };
        }
    }
}
