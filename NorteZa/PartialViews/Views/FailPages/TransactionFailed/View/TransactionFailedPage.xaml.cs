/*
 * Xamarin.Forms page whose content comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Views.FailPages.TransactionFailed.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionFailedPage : ContentPage
    {
		public TransactionFailedPage ()
		{
			// Loads the XAML-declared controls; without this call the page shows nothing.
			InitializeComponent ();
		}
    }
}
