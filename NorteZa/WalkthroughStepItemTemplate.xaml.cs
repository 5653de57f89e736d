/*
 * Code-behind for a walkthrough step template whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WalkthroughStepItemTemplate : WalkthroughBaseStepItemTemplate
	{
		public WalkthroughStepItemTemplate()
		{
			// Creates the controls declared in the paired XAML markup.
			InitializeComponent ();
		}
	}
}
