/*
 * Page code-behind that builds its XAML view, then binds a NavigationViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class NavigationFlatListPage : ContentPage
    {
        public NavigationFlatListPage()
        {
            InitializeComponent();
            // The view model receives "NavigationFlatListPage.xaml" here.
            BindingContext = new NavigationViewModel(GetType().Name + ".xaml");
        }
    }
}
