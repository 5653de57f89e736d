/*
 * Code-behind for a Xamarin.Forms page whose content is declared in XAML.
 */
using Xamarin.Forms;

namespace NorteZa.LMDModule.View
{
    public partial class MapPage : ContentPage
    {
        public MapPage ()
        {
            // Loads the XAML-declared controls, so named elements exist only after this.
            this.InitializeComponent ();
        }
    }
}
