/*
 * Page code for a four-box one-time-code entry: a single character in each of the first three
 * boxes moves focus onward, the first box takes focus on appearing, and hardware back is blocked.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UserModule.OTP.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInOTPpage : BaseContentPage
    {
        public SignInOTPpage()
        {
            InitializeComponent();
        }

        private void OTPfirstDtl_TextChnaged(object sender, TextChangedEventArgs e)
        {
            // Only a length of exactly one advances, so clearing the box or pasting several
            // characters leaves focus here.
            if (OTPfirstDtl.Text.Length == 1)
            {
                OTPsecondDtl.Focus();
            }
        }

        private void OTPSecondDtl_TextChnaged(object sender, TextChangedEventArgs e)
        {
            if (OTPsecondDtl.Text.Length == 1)
            {
                OTPThirdDtl.Focus();
            }
        }

        private void OTPThreeDtl_TextChnaged(object sender, TextChangedEventArgs e)
        {
            if (OTPThirdDtl.Text.Length == 1)
            {
                OTPFourDtl.Focus();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Posted to the main thread so it runs after OnAppearing returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.OTPfirstDtl.Focus();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press handled, so the page stays.
            return true;
        }
    }
}
