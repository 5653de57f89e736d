/*
 * Code-behind for a compiled XAML card template that only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleBrowserCardItemTemplate
    {
        public ArticleBrowserCardItemTemplate()
        {
            InitializeComponent();
        }
    }
}
