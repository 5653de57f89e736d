/*
 * Code-behind for a walkthrough step item view that extends the base step template and loads its
 * compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughVariantStepItemTemplate : WalkthroughBaseStepItemTemplate
    {
        public WalkthroughVariantStepItemTemplate()
        {
            // Builds the view tree from the XAML, which is compiled at build time, so XAML-named
            // elements exist only after this call.
            InitializeComponent();
        }
    }
}
