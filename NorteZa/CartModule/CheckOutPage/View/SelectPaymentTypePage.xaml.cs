/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using NorteZa.Resx;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorteZa.CartModule.CheckOutPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPaymentTypePage : ContentPage
    {
        public SelectPaymentTypePage()
        {
            // Builds the controls declared in the page's XAML before any code uses them.
            InitializeComponent();
        }
    }
}
