/*
 * Loads the walkthrough page's compiled XAML and binds it to a view model holding its navigation
 * callbacks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughPage : WalkthroughBasePage
    {
        public WalkthroughPage()
        {
            InitializeComponent();

            // Close and MoveNext are passed as delegates, so the view model can call back into
            // this page.
            BindingContext = new WalkthroughViewModel(Close, MoveNext);
        }
    }
}
