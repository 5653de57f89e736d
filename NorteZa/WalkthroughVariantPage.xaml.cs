/*
 * Walkthrough page from compiled XAML, bound to a view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughVariantPage : WalkthroughBasePage
    {
        public WalkthroughVariantPage()
        {
            InitializeComponent();

            // Close and MoveNext go in as delegates, so the view model acts on this page.
            BindingContext = new WalkthroughViewModel(Close, MoveNext);
        }
    }
}
