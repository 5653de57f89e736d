using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Delivery.View
{
    /// <summary>
    /// Address form of the shopper's own delivery address; all behaviour is in
    /// SetupDeliveryInfoDetailPageViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupDeliveryInfoDetailPage : ContentPage
    {
        public SetupDeliveryInfoDetailPage()
        {
            InitializeComponent();
        }
    }
}
