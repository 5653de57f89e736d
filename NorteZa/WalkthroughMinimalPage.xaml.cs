/*
 * Loads the compiled XAML layout for this walkthrough page and binds it to a view model that can
 * close the page or advance it.
 */
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughMinimalPage : WalkthroughBasePage
    {
        public WalkthroughMinimalPage()
        {
            InitializeComponent();

            // The lambdas let the view model call this page's Close and MoveNext without depending
            // on the page type.
            BindingContext = new WalkthroughViewModel(() => Close(), () => MoveNext());
        }
    }
}
