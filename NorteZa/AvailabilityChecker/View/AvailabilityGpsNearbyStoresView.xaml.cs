using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// The stores nearest to the current (or a searched) location.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityGpsNearbyStoresView : ContentPage
    {
        public AvailabilityGpsNearbyStoresView()
        {
            InitializeComponent();
        }
    }
}
