/*
 * Builds the page from XAML, then binds a walkthrough view model to it.
 */
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class WalkthroughGradientPage : WalkthroughBasePage
    {
        public WalkthroughGradientPage()
        {
            InitializeComponent();
            // Close and MoveNext are passed as delegates, so the view model can call back into
            // this page.
            BindingContext = new WalkthroughViewModel(Close, MoveNext);
        }
    }
}
