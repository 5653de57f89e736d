/*
 * Constructs a page whose visible content comes entirely from its compiled XAML markup, loaded at
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Menu.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsView : ContentPage
    {
        public ContactUsView()
        {
            InitializeComponent();
        }
    }
}
