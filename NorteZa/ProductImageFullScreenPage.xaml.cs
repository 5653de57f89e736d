/*
 * Shows one product image on a modal page; a double tap toggles it between normal and double size,
 * and the close button dismisses the page.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;

namespace NorteZa
{
    public partial class ProductImageFullScreenPage : ContentPage
    {
        public ProductImageFullScreenPage(ImageSource source)
        {
            InitializeComponent();
            img.Source = source;
        }

        async void OnImagePreviewDoubleTapped(object sender, EventArgs args)
        {
            // The truncating cast treats any scale from 1 up to just under 2 as unzoomed, so such
            // a scale also animates to 2.
            if((int)img.Scale == 1)
            {
                await img.ScaleTo(2, 100, global::Xamarin.Forms.Easing.SinInOut);
            }
            else
            {
                await img.ScaleTo(1, 100, global::Xamarin.Forms.Easing.SinInOut);
            }
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            // Pops the modal stack, so this page must have been shown with PushModalAsync.
            await Navigation.PopModalAsync();
        }
    }
}
