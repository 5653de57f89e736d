/*
 * Reusable XAML content view; its constructor only builds the markup-defined children.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class ArticleCommentVariantItemTemplate : ContentView
    {
        public ArticleCommentVariantItemTemplate()
        {
            InitializeComponent();
        }
    }
}
