using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.SignUp.View
{
    /// <summary>
    /// Phone number step of sign up; behaviour is in SignUpPhonenumViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPhonenumPage : ContentPage
    {
        public SignUpPhonenumPage()
        {
            InitializeComponent();
        }
    }
}
