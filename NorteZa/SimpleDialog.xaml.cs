/*
 * A popup dialog page whose close handler dismisses the topmost popup shown through
 * Rg.Plugins.Popup navigation.
 */
namespace NorteZa
{
    using System;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialog : PopupPage
    {
        public SimpleDialog()
        {
            InitializeComponent();
        }

        private void OnClose(object sender, EventArgs e)
        {
            // This removes the top popup, which is this dialog only if it was the last popup
            // pushed.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
