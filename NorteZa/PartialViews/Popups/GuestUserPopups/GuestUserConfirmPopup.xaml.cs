/*
 * Popup page that binds its XAML to a GuestUserConfirmViewModel holding the caller's success
 * callback.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.GuestUserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestUserConfirmPopup : PopupPage
    {
        public GuestUserConfirmPopup(Action successCalback)
        {
            InitializeComponent();

            // Assigned after InitializeComponent, once the XAML elements exist.
            this.BindingContext = new GuestUserConfirmViewModel(successCalback);
        }
    }
}
