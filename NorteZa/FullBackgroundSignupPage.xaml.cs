/*
 * Builds a signup page from compiled XAML; its close-button handler dismisses the page by popping
 * the topmost modal page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullBackgroundSignupPage : ContentPage
    {
        public FullBackgroundSignupPage()
        {
            InitializeComponent();
        }

        async void OnCloseButtonClicked(object sender, System.EventArgs args)
        {
            // Pops whatever page is on top of the modal stack.
            await Navigation.PopModalAsync();
        }
    }
}
