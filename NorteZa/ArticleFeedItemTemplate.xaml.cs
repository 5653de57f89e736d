/*
 * Code-behind for a content view whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleFeedItemTemplate : ContentView
    {
        public ArticleFeedItemTemplate()
        {
            // Builds the child views declared in the XAML.
            InitializeComponent();
        }
    }
}
