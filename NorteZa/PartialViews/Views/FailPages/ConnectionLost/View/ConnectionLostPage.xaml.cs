/*
 * A full page built from compiled XAML that the hardware back button cannot dismiss.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Views.FailPages.ConnectionLost.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConnectionLostPage : ContentPage
	{
		public ConnectionLostPage()
		{
			InitializeComponent();
		}

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays on the navigation
            // stack.
            return true;
        }

    }
}
