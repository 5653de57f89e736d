/*
 * Builds the shopping cart page from its compiled XAML, reporting any layout-loading exception to
 * App Center instead of letting construction fail.
 */
using System;
using NorteZa.ShopingCart.ViewModel;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorteZa.ShopingCart.ViewModel.ShoppingCartViewModel;

namespace NorteZa.ShopingCart.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartPage : ContentPage
    {
        public ShoppingCartPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // The exception is swallowed after reporting, so the page is still created,
                // possibly with its XAML-defined elements unset.
                Crashes.TrackError(e);
            }
        }
    }
}
