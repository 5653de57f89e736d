/*
 * Content view that builds its layout from XAML markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactDetailItemTemplate : ContentView
    {
        public ContactDetailItemTemplate()
        {
            // Without this call the children declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
