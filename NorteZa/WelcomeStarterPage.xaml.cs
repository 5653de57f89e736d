/*
 * Xamarin.Forms page whose content comes from its XAML, compiled ahead of time.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeStarterPage : ContentPage
    {
        public WelcomeStarterPage()
        {
            // Loads the XAML content; it must run before any named element is accessed.
            InitializeComponent();
        }
    }
}
