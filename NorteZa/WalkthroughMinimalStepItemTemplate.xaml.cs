/*
 * Code-behind for a XAML-compiled step item view built on the base walkthrough step template.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughMinimalStepItemTemplate : WalkthroughBaseStepItemTemplate
    {
        /// <summary>
        /// InitializeComponent builds the visual tree from the XAML; without it the view stays
        /// empty.
        /// </summary>
        public WalkthroughMinimalStepItemTemplate() => InitializeComponent();
    }
}
