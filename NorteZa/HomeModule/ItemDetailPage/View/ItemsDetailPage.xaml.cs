/*
 * Drives a scroll-linked header effect: as the root scroll view moves, the handler fades an image
 * overlay in over the top spacer, fades and shifts the spacer, lifts the picture and discount
 * details, and enlarges both when the view is pulled past the top.
 */
using System;

using SkiaSharp;
using SkiaSharp.Views.Forms;
using Syncfusion.XForms.TabView;
using NorteZa.UserModule;
using NorteZa.HomeModule.ItemDetailPage.ViewModel;
using Syncfusion.SfAutoComplete.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;
using Acr.UserDialogs;

namespace NorteZa.HomeModule.ItemDetailPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsDetailPage : BaseContentPage
    {
        public ItemsDetailPage()
        {
            this.InitializeComponent();
        }

        void OnRootScrollViewScrolled(object sender, ScrolledEventArgs e)
        {
            var emptyHeihgt = EmptyLayout.Height;
            var overlayOffset = Math.Max(0, RootScrollView.ScrollY - EmptyLayout.Height);
            var overlayOpacity = Math.Max(0, Math.Min(RootScrollView.ScrollY, EmptyLayout.Height)) / EmptyLayout.Height - 0.1;

            ImageOverlay.Opacity = Math.Min(1, Math.Max(0, overlayOpacity));
            EmptyLayout.Opacity = 1 - ImageOverlay.Opacity;
            // Only negative ScrollY (overscroll) enlarges the spacer: ScrollY -50 with height 200
            // gives 1.25.
            EmptyLayout.Scale = RootScrollView.ScrollY < 0 ? 1 - (RootScrollView.ScrollY / EmptyLayout.Height) : 1;

            EmptyLayout.TranslationX = ImageOverlay.Opacity * 25;

            Picture.TranslationY = -ImageOverlay.Opacity * 100; //so that it moves together with the rest of the items. 
            DiscountDetails.TranslationY = -ImageOverlay.Opacity * 100; //so that it moves together with the rest of the items. 

            // Same pull grows the picture twice as fast: -50 over 200 gives 1.5.
            Picture.Scale = RootScrollView.ScrollY < 0 ? 1 - (RootScrollView.ScrollY / EmptyLayout.Height)*2 : 1;
        }
    }
}
