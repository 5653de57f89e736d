/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.ShopingCart.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveCartPage : ContentPage
    {
        public SaveCartPage()
        {
            // Builds the XAML-declared controls, which must happen before any of them are used.
            InitializeComponent();
        }
    }
}
