/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationListWithImagesItemTemplate : ContentView
    {
        #region Constructors

        public NavigationListWithImagesItemTemplate()
        {
            // Builds the XAML-declared elements; they are null until this runs.
            InitializeComponent();
        }
        #endregion Constructors
    }
}
