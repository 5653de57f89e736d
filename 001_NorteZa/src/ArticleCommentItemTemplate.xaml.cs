namespace NorteZa
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;

    [XamlFilePath("Views/Articles/Templates/ArticleCommentItemTemplate.xaml")]
    public partial class ArticleCommentItemTemplate : ContentView
    {
        public ArticleCommentItemTemplate()
        {
            // Builds the XAML layout; bindings expect From, When and Body.
            InitializeComponent();
        }
    }
}
