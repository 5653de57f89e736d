/*
 * Code-behind for a popup page whose close handler removes the top popup from Rg.Plugins.Popup
 * navigation.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class SimpleDialogNoTitle : PopupPage
    {
        public SimpleDialogNoTitle()
        {
            InitializeComponent();
        }
        
        void OnClose(object sender, EventArgs e)
        {
            // Pops whichever popup is topmost, with animation requested by the true argument.
            PopupNavigation.Instance.PopAsync(true);
        }
	}
}
