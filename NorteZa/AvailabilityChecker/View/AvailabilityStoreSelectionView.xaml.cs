using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// Choose stores by GPS position or by hand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityStoreSelectionView : ContentPage
    {
        public AvailabilityStoreSelectionView()
        {
            InitializeComponent();
        }
    }
}
