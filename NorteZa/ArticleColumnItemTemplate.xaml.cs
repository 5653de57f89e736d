using Xamarin.Forms;

namespace NorteZa
{
    public partial class ArticleColumnItemTemplate : ContentView
    {
        public ArticleColumnItemTemplate()
        {
            // Builds the view from its paired XAML; named elements exist only afterward.
            InitializeComponent();
        }
    }
}
