/*
 * Code-behind for a XAML-defined content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatLeftMessageItemTemplate : ContentView
    {
        public ChatLeftMessageItemTemplate()
        {
            // Builds the XAML-declared child views, so code using them must run after this.
            InitializeComponent();
        }
    }
}
