/*
 * Popup page code-behind: loads its compiled XAML layout and, when the close handler fires,
 * dismisses the topmost popup.
 */
using System;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialogNoTitleInverse : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SimpleDialogNoTitleInverse()
        {
            InitializeComponent();
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Pops with animation; the task is not awaited, so the handler returns before the
            // popup finishes closing.
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
