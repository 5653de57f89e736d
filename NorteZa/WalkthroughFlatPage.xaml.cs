/*
 * Builds the flat walkthrough page from compiled XAML and binds it to a view model that receives
 * Close and MoveNext as callbacks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;

namespace NorteZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WalkthroughFlatPage : WalkthroughBasePage
	{
		public WalkthroughFlatPage()
		{
			InitializeComponent();

			// Assigned after InitializeComponent, so the elements loaded from XAML exist when the
			// binding context is set.
			BindingContext = new WalkthroughViewModel(Close, MoveNext);
		}
	}
}
