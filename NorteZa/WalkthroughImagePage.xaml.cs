/*
 * Loads the compiled XAML, then binds a view model that receives two callbacks for closing or
 * advancing the walkthrough.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughImagePage : WalkthroughBasePage
    {
        #region Constructor

        public WalkthroughImagePage()
        {
            InitializeComponent();

            // The first callback runs Close and the second runs MoveNext.
            BindingContext = new WalkthroughViewModel(
                async () => await Close(),
                async () => await MoveNext());
        }

        #endregion
    }
}
