/*
 * Builds the page's XAML, then binds a view model handed callbacks to the base page's Close and
 * MoveNext.
 */
namespace NorteZa
{
    public partial class WalkthroughIllustrationPage : WalkthroughBasePage
    {
        public WalkthroughIllustrationPage()
        {
            InitializeComponent();

            BindingContext = new WalkthroughViewModel(
                () => Close(),
                () => MoveNext());
        }
    }
}
