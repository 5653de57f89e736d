/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Notification.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationDetailPage : ContentPage
	{
		public NotificationDetailPage()
		{
			// Builds the XAML-declared controls, so it must run before they are used.
			InitializeComponent();
		}
	}
}
