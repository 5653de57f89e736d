/*
 * Loads the page layout, then binds a NavigationViewModel named after this page's XAML file.
 */
using UXDivers.Grial;
using Xamarin.Forms;

namespace NorteZa
{
    public partial class NavigationListWithImagesPage : ContentPage
    {
        public NavigationListWithImagesPage()
        {
            InitializeComponent();
            // Here the name is "NavigationListWithImagesPage.xaml"; GetType uses the runtime type,
            // so a subclass would pass its own name.
            BindingContext = new NavigationViewModel(GetType().Name + ".xaml");
        }
    }
}
