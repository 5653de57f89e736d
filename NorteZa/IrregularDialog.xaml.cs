/*
 * Popup dialog whose close handler removes the topmost popup, with animation, from the
 * Rg.Plugins.Popup navigation stack.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class IrregularDialog
    {
        public IrregularDialog()
        {
            InitializeComponent();

        }

        void OnClose(System.Object sender, System.EventArgs e)
        {
            // The returned task isn't awaited, so the handler returns before the close animation
            // finishes.
            PopupNavigation.Instance.PopAsync(true);
        }

    }
}
