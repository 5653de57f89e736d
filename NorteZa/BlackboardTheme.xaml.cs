/*
 * Backs a XAML resource dictionary that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlackboardTheme : ResourceDictionary
	{
		public BlackboardTheme()
		{
			// Fills this dictionary with the resources declared in its XAML.
			InitializeComponent();
		}
	}
}
