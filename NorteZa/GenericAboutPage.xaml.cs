/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericAboutPage : ContentPage
    {
        public GenericAboutPage()
        {
            // Builds the controls declared in the XAML, so this must run before they are used.
            InitializeComponent();
        }
    }
}
