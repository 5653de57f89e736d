/*
 * Backs a reusable Xamarin.Forms view whose content comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullHeaderArticleGalleryItemTemplate : ContentView
    {
        public FullHeaderArticleGalleryItemTemplate()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
