using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// Products of one category, each with a button that adds it to the shopping list.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityProductsView : ContentPage
    {
        public AvailabilityProductsView()
        {
            InitializeComponent();
        }
    }
}
