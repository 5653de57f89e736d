/*
 * Code-behind for a XAML-defined reusable view, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedArticleItemTemplate : ContentView
    {
        public RelatedArticleItemTemplate()
        {
            // Loads the XAML layout; omitting it leaves the view empty.
            InitializeComponent();
        }
    }
}
