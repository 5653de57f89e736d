/*
 * Code-behind for a content view whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedArticlesCarouselItemTemplate : ContentView
    {
        public RelatedArticlesCarouselItemTemplate()
        {
            // Without this call, the XAML-defined children are never created.
            InitializeComponent();
        }
    }
}
