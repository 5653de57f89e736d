/*
 * Reusable Xamarin.Forms view whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationCardsListItemTemplate : ContentView
    {
        public NavigationCardsListItemTemplate()
        {
            // Builds the view from its XAML; must run before its elements exist.
            InitializeComponent();
        }
    }
}
