using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.SignUp.View
{
    /// <summary>
    /// Account details step of sign up; behaviour is in SignUpCreateAccountViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpCreateAccountPage : ContentPage
    {
        public SignUpCreateAccountPage()
        {
            InitializeComponent();
        }
    }
}
