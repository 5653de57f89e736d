using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    /// <summary>One article in full, opened from the article lists.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleDetailPage : ContentPage
    {
        public ArticleDetailPage(ArticleData article)
        {
            InitializeComponent();
            BindingContext = article;
        }
    }
}
