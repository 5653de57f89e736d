/*
 * Builds the "Shop" tab page and, in code, the tile used for each category. The page is its own
 * binding context, so the tile's "BindingContext.X" bindings with the page as source resolve to
 * the page's own ViewHeight, CategoryItemTappedCommand and DefaultCategoryImage. Each tile is a
 * rounded frame holding a two-row grid: a cached category image above the category name, both
 * bound to the item's imageUrl and name.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomaMaincategoryPage : ContentPage
    {
        public HomaMaincategoryPage()
        {
            this.Title = "Shop";
            this.IconImageSource = "NorteZa.Assets.Ic_menu_cat_hover.png";

            InitializeComponent();
            // Assigned again after InitializeComponent, so these values override any title or icon
            // the XAML sets.
            this.Title = "Shop";
            this.IconImageSource = "NorteZa.Assets.Ic_menu_cat_hover.png";
            // Required for the tile bindings that use the page as source and the "BindingContext."
            // path prefix.
            BindingContext = this;
        }
        private object LoadDataTemplate()
        {
            ContentView contentView = new ContentView
            {
                WidthRequest = 130,
                Padding = 5
            };
            // The width stays fixed at 130 while the height follows the page's ViewHeight.
            contentView.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.ViewHeight", source: this));

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CategoryItemTappedCommand", source: this));
            // "." passes the tile's own binding context, which is the tapped category item, as the
            // command parameter.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            contentView.GestureRecognizers.Add(tapGestureRecognizer);

            // Downloaded images stay in the memory and disk caches for seven days.
            FFImageLoading.Forms.CachedImage cachedImage = new FFImageLoading.Forms.CachedImage
            {
                Margin = 5,
                Aspect = Aspect.AspectFit,
                CacheType = FFImageLoading.Cache.CacheType.All,
                CacheDuration = new TimeSpan(7, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(cachedImage, 0);
            cachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("imageUrl"));
            // DefaultCategoryImage is shown while imageUrl loads.
            cachedImage.SetBinding(FFImageLoading.Forms.CachedImage.LoadingPlaceholderProperty, new Binding("BindingContext.DefaultCategoryImage", source: this));

            // The ResourceDictionary indexer throws if "KhulaSemiBold" is missing from the
            // application resources.
            Label label = new Label
            {
                BackgroundColor = Color.Transparent,
                FontFamily = (String) Xamarin.Forms.Application.Current.Resources["KhulaSemiBold"],
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(label, 1);
            label.SetBinding(Label.TextProperty, new Binding("name"));

            Frame frame = new Frame
            {
                Padding = 0,
                BorderColor = Color.White,
                CornerRadius = 10,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = new Grid
                {
                    IsClippedToBounds = true,
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            // The star rows split the grid 7.2 to 2.8. With ViewHeight 100, the 5
                            // padding leaves 90, giving the image 64.8 and the label 25.2.
                            Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("7.2*")
                        },
                        new RowDefinition
                        {
                            Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2.8*")
                        }
                    },
                    Children =
                    {
                        cachedImage,
                        label
                    }
                }
            };

            contentView.Content = frame;
            return contentView;
        }
    }

}
