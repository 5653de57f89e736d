/*
 * Shows a popup whose web view loads the given URL, shows a progress bar while pages load, and
 * closes itself on tap.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.SignUpPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsofServiceAndPrivacyPolicy : PopupPage
    {
        public TermsofServiceAndPrivacyPolicy(string _NavURL)
        {
            InitializeComponent();
            // Xamarin.Forms converts the string implicitly to a URL web source.
            Webview.Source = _NavURL;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Removes the topmost popup.
            PopupNavigation.Instance.PopAsync();
        }

        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            progress.IsVisible = true;
        }

        protected async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            progress.Progress = 0.4;
            // The bar holds 0.4 for 2.5 seconds, then is hidden.
            await Task.Delay(2500);
            progress.Progress = 0.8;
            progress.IsVisible = false;
        }
    }
}
