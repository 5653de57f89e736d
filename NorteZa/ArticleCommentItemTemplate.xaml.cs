/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its XAML.
 */
namespace NorteZa
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;

    public partial class ArticleCommentItemTemplate : ContentView
    {
        public ArticleCommentItemTemplate()
        {
            // Loads the XAML-defined content into this view.
            InitializeComponent();
        }
    }
}
