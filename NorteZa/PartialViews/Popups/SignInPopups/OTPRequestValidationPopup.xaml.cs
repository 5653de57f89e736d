/*
 * Popup page that loads its XAML layout in the constructor and closes itself, with animation, when
 * the OK button's click handler runs.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;

namespace NorteZa.PartialViews.Popups.SignInPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPRequestValidationPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public OTPRequestValidationPopup()
        {
            InitializeComponent();
        }

        private async void OkButton_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost popup, so this page closes only if it was the last one pushed.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
