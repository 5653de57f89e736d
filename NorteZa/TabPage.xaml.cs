/*
 * Tabbed page whose content is built from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabPage : TabbedPage
    {
        public TabPage()
        {
            // Loads the XAML content, so it must run before named elements are used.
            InitializeComponent();
        }
    }
}
