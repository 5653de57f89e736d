/*
 * Xamarin.Forms page code-behind that only loads its compiled XAML layout, adding no behaviour of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThankyouStratShopingPage : ContentPage
    {
        public ThankyouStratShopingPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
