/*
 * Moves keyboard focus through a row of one-character code entry boxes, so each filled box hands
 * focus on to the next one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamanimation;

namespace NorteZa.UserModule.OTP.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpOTPpage : BaseContentPage {
        public SignUpOTPpage() {
            InitializeComponent();
        }

        private void OTPfirst_TextChnaged(object sender,TextChangedEventArgs e)
        {
            // Focus moves only when the box holds exactly one character, so clearing a box or
            // pasting two characters leaves focus where it is.
            if (EntryDtlOne.Text.Length == 1)
            {
                EntryDtlTwo.Focus();
            }

        }

        private void OTPtwo_TextChnaged(object sender, TextChangedEventArgs e)
        {
            if (EntryDtlTwo.Text.Length == 1)
            {
                EntryDtlThree.Focus();
            }
        }

        private void OTPthree_TextChnaged(object sender, TextChangedEventArgs e)
        {
            if (EntryDtlThree.Text.Length == 1)
            {
                // The third box hands focus to the fourth, which ends the chain.
                EntryDtlOFour.Focus();
            }

        }
    }
}
