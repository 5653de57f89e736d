using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.SignUp.View
{
    /// <summary>
    /// E-mail code step of sign up; behaviour is in SignUpEmailOTPViewModel. Typing a digit moves
    /// focus to the next box.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpEmailOTPView : ContentPage
    {
        public SignUpEmailOTPView()
        {
            InitializeComponent();
        }

        private void OTPfirst_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (EntryDtlOne.Text?.Length == 1)
            {
                EntryDtlTwo.Focus();
            }
        }

        private void OTPtwo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (EntryDtlTwo.Text?.Length == 1)
            {
                EntryDtlThree.Focus();
            }
        }

        private void OTPthree_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (EntryDtlThree.Text?.Length == 1)
            {
                EntryDtlFour.Focus();
            }
        }
    }
}
