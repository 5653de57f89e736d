/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace NorteZa
{
    public partial class ArticleVariantItemTemplate : ContentView
    {
        public ArticleVariantItemTemplate()
        {
            // Loads the XAML-declared children.
            InitializeComponent();
        }

    }
}
