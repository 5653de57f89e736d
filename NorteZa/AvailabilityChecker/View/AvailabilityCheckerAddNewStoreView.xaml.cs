/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.View
{
    public partial class AvailabilityCheckerAddNewStoreView : ContentPage
    {
        public AvailabilityCheckerAddNewStoreView()
        {
            // Builds the page from its XAML; named controls stay null until this runs.
            InitializeComponent();

        }
    }
}
