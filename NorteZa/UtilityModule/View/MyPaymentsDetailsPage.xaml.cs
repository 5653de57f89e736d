/*
 * Xamarin.Forms page with no logic of its own; its content comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPaymentsDetailsPage : ContentPage {
        public MyPaymentsDetailsPage () {
            // Loads the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent ();
        }
    }
}
