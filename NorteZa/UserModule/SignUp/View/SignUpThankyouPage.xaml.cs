/*
 * Code-behind for a Xamarin.Forms content page whose layout comes from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace NorteZa.UserModule.SignUp.View {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SignUpThankyouPage : global::Xamarin.Forms.ContentPage {
        public SignUpThankyouPage() {
            // Builds the page's controls from the XAML; without this call the page stays empty.
            this.InitializeComponent();
        }
    }
}
