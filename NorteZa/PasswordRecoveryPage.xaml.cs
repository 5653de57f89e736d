/*
 * XAML-compiled page whose only behavior is a close handler that removes it from the modal
 * navigation stack.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordRecoveryPage : ContentPage
    {
        public PasswordRecoveryPage ()
        {
            InitializeComponent ();
        }

        async void OnCloseButtonClicked(object sender, System.EventArgs args)
        {
            // Pops whichever modal page is topmost, so this page must have been pushed modally and
            // still be on top.
            await Navigation.PopModalAsync();
        }

    }
}
