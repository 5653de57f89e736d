/*
 * Extends the base step template and builds its layout from the paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorteZa {
    public partial class WalkthroughIllustrationStepTemplate : global::NorteZa.WalkthroughBaseStepItemTemplate {

        /// <summary>
        /// XAML-named elements exist only after InitializeComponent runs.
        /// </summary>
        public WalkthroughIllustrationStepTemplate() => InitializeComponent();
    }
}
