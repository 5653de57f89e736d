using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// The availability shopping list: remove items, or go on to choosing stores.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityShoppingListView : ContentPage
    {
        public AvailabilityShoppingListView()
        {
            InitializeComponent();
        }
    }
}
