/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.View {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MyTransactionPage : ContentPage {
        public MyTransactionPage () {
            // Builds the XAML-declared controls, which are unavailable until this call runs.
            InitializeComponent ();
        }
    }
}
