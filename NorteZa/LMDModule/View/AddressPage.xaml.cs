/*
 * Xamarin.Forms page with no logic of its own beyond loading its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.LMDModule.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressPage : ContentPage
    {
        public AddressPage()
        {
            // Builds the controls declared in the XAML, so it must run first.
            InitializeComponent();
        }
    }
}
