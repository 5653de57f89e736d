/*
 * Displays a compiled-XAML thank-you page after checkout, which the user can't leave with the back
 * button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.CheckOutPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AfterCheckoutThankYouPage : ContentPage
    {
        public AfterCheckoutThankYouPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so no back navigation happens.
            return true;
        }
       
    }
}
