/*
 * Code-behind for a XAML-compiled walkthrough step item whose constructor loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace NorteZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WalkthroughFlatStepItemTemplate : WalkthroughBaseStepItemTemplate
	{
		public WalkthroughFlatStepItemTemplate()
		{
			// Builds the visual tree from the compiled XAML.
			InitializeComponent();
		}
	}
}
