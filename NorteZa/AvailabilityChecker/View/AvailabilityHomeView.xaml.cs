using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// Availability checker start page: categories, search and the shopping list.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityHomeView : ContentPage
    {
        public AvailabilityHomeView()
        {
            InitializeComponent();
        }
    }
}
