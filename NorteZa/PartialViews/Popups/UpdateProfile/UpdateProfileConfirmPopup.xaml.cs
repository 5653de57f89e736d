/*
 * Builds a popup page whose bindings come from a view model given the caller's success callback.
 */
using System;
using Rg.Plugins.Popup.Pages;

namespace NorteZa.PartialViews.Popups.UpdateProfile
{
    public partial class UpdateProfileConfirmPopup : PopupPage
    {
        public UpdateProfileConfirmPopup(Action successCalback)
        {
            InitializeComponent();
            // Set after InitializeComponent, once the XAML-defined controls exist.
            BindingContext = new UpdateProfileConfirmViewModel(successCalback);
        }
    }
}
