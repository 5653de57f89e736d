using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// Product search of the availability checker; results can be added to the shopping list.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityCheckerSearch : ContentPage
    {
        public AvailabilityCheckerSearch()
        {
            InitializeComponent();
        }
    }
}
