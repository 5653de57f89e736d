/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.NexusModule.NexusRegistration.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NexusRegistration : ContentPage
	{
		public NexusRegistration()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
