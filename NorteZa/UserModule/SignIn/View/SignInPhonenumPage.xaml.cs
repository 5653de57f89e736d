/*
 * Code-behind for a XAML page whose constructor only loads its build-time-compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.SignIn.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPhonenumPage : BaseContentPage
    {
        public SignInPhonenumPage()
        {
            // Builds the controls declared in the paired XAML before the page is used.
            InitializeComponent ();
        }
    }
}
