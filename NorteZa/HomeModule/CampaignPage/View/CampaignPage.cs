/*
 * Builds the item template for category tiles on this page: each tile is a fixed-width rounded
 * card with a cached image above a name label. Values for each tile (imageURL, groupName) bind to
 * that tile's item. Tile height, the tap command and the placeholder image bind through source:
 * this to the page's own BindingContext, so the page's view model must expose those properties.
 * Tapping a tile runs that command with the tile's item as its parameter.
 */
using System;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace NorteZa.HomeModule.CampaignPage.View
{
    public partial class CampaignPage : ContentPage
    {
        private DataTemplate CreateCategoryTemplate()
        {
            // The factory runs once for each item shown, so every tile gets its own views and its
            // own gesture recognizer.
            return new DataTemplate(() =>
            {
                var ContentView_1 = new ContentView();
                ContentView_1.Padding = new Thickness(5.0);
                // Using source: this makes the path resolve against the page, so one view-model
                // value sets the height of every tile.
                ContentView_1.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.UtilityViewHeight", source: this));
                ContentView_1.WidthRequest = 130.0;

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CategoryTappedCommand", source: this));
                // The path "." passes the tile's own bound item to the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                ContentView_1.GestureRecognizers.Add(tapGesture);

                var RoundedBoxView = new Frame();
                RoundedBoxView.Padding = new Thickness(0.0, 0.0, 0.0, 0.0);
                RoundedBoxView.BorderColor = Color.White;
                RoundedBoxView.HasShadow = false;
                RoundedBoxView.CornerRadius = 10.0f;
                RoundedBoxView.IsClippedToBounds = true;

                var Grid_1 = new Grid();
                Grid_1.IsClippedToBounds = true;
                Grid_1.RowSpacing = 0.0;
                // The star sizes split the height 7.2 to 2.8, so a grid 100 units tall gives 72 to
                // the image row and 28 to the label row.
                Grid_1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7.2, GridUnitType.Star) });
                Grid_1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.8, GridUnitType.Star) });

                var Image_in_BoxView_1 = new CachedImage();
                Grid.SetRow(Image_in_BoxView_1, 0);
                Image_in_BoxView_1.Margin = new Thickness(5.0, 5.0, 5.0, 5.0);
                Image_in_BoxView_1.CacheType = CacheType.All;
                // CacheType.All keeps downloaded images in both the memory and disk caches, for up
                // to seven days.
                Image_in_BoxView_1.CacheDuration = TimeSpan.FromDays(7);
                Image_in_BoxView_1.Aspect = Aspect.AspectFit;
                Image_in_BoxView_1.HorizontalOptions = LayoutOptions.Center;
                Image_in_BoxView_1.SetBinding(CachedImage.SourceProperty, new Binding("imageURL"));
                Image_in_BoxView_1.SetBinding(CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultCategoryImage", source: this));
                Image_in_BoxView_1.VerticalOptions = LayoutOptions.Center;
                Grid_1.Children.Add(Image_in_BoxView_1);

                var Label_Text = new Label();
                Grid.SetRow(Label_Text, 1);
                Label_Text.BackgroundColor = Color.Transparent;
                object fontFamily;
                // Page resources are searched first, then application resources. If neither has
                // the key, fontFamily ends up null and the label uses the default font.
                if (!Resources.TryGetValue("KhulaSemiBold", out fontFamily) && Application.Current != null)
                    Application.Current.Resources.TryGetValue("KhulaSemiBold", out fontFamily);
                Label_Text.FontFamily = fontFamily as string;
                Label_Text.FontSize = 14.0;
                Label_Text.HorizontalOptions = LayoutOptions.FillAndExpand;
                Label_Text.HorizontalTextAlignment = TextAlignment.Center;
                Label_Text.SetBinding(Label.TextProperty, new Binding("groupName"));
                Label_Text.TextColor = Color.Black;
                Label_Text.VerticalOptions = LayoutOptions.FillAndExpand;
                Label_Text.VerticalTextAlignment = TextAlignment.Center;
                Grid_1.Children.Add(Label_Text);

                RoundedBoxView.Content = Grid_1;
                ContentView_1.Content = RoundedBoxView;
                return ContentView_1;
            });
        }
    }
}
