/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time and loaded when it is
 * constructed.
 */
using NorteZa.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupDeliveryInfoPage : ContentPage
    {
        public SetupDeliveryInfoPage()
        {
            // Builds the page's controls from its XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
