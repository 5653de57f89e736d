using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Profile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileUpdatePage : ContentPage
    {
    }
}
