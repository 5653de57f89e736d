/*
 * Compiled-XAML page whose constructor only builds its layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.HomeModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            // Named XAML elements are null until this runs.
            InitializeComponent();
        }
    }
}
