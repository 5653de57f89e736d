/*
 * Resource dictionary whose entries come from its paired XAML, which InitializeComponent loads
 * during construction.
 */
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
	public partial class LightTheme : ResourceDictionary
	{
		public LightTheme()
		{
			InitializeComponent ();
		}
	}
}
