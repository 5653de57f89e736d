/*
 * Xamarin.Forms page whose content comes entirely from its linked XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlFilePath("Views/Theme/ResponsiveHelpersPage.xaml")]
    public partial class ResponsiveHelpersPage : ContentPage
    {
        public ResponsiveHelpersPage()
        {
            // Loads the XAML elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
