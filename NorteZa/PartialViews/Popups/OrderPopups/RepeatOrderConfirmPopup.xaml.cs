/*
 * Sets up a popup page built from its XAML and binds it to a view model that receives the caller's
 * callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;

namespace NorteZa.PartialViews.Popups.OrderPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RepeatOrderConfirmPopup : PopupPage
    {
        public RepeatOrderConfirmPopup(Action successCalback)
        {
            InitializeComponent();
            // Only the view model is given the callback; the page keeps no reference to it.
            BindingContext = new RepeatOrderConfirmViewModel(successCalback);
        }
    }
}
