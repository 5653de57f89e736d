/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleClassicViewItemTemplate : ContentView
    {
        public ArticleClassicViewItemTemplate()
        {
            // Builds the elements declared in the paired XAML before the view is used.
            InitializeComponent();
        }
    }
}
