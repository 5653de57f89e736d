using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.Profile.View
{
    public partial class ProfileUpdatePage : ContentPage
    {
    }
}
