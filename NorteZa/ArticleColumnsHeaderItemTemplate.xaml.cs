/*
 * Xamarin.Forms content view whose layout comes from its paired XAML.
 */
using Xamarin.Forms;

namespace NorteZa
{
    public partial class ArticleColumnsHeaderItemTemplate : ContentView
    {
        public ArticleColumnsHeaderItemTemplate()
        {
            // Builds the child views declared in the XAML.
            InitializeComponent();
        }
    }
}
