/*
 * Constructs the compiled-XAML page by loading its layout from markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupDeliveryInfoDetailRecipientPage : ContentPage
{
	public SetupDeliveryInfoDetailRecipientPage()
	{
		// Named XAML elements stay null until this runs.
		InitializeComponent();
	}
}
