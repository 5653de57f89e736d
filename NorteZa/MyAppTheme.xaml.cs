/*
 * Resource dictionary that loads its XAML-declared resources when constructed.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Lottie.Forms;

namespace NorteZa
{
    public partial class MyAppTheme : ResourceDictionary
    {
		public MyAppTheme()
		{
			InitializeComponent();
		}

    }
}
