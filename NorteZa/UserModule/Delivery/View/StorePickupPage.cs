/*
 * Defines a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StorePickupPage : ContentPage {
		public StorePickupPage () {
			// Builds the XAML-declared layout; named controls stay null until this call.
			InitializeComponent ();
		}
	}
}
