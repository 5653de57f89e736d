/*
 * Code-behind for a XAML-declared template extending WalkthroughBaseStepItemTemplate.
 */
namespace NorteZa {
    public partial class WalkthroughImageStepTemplate : global::NorteZa.WalkthroughBaseStepItemTemplate {

        public WalkthroughImageStepTemplate() {
            // Builds the markup-defined content; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
