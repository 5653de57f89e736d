/*
 * Builds the page's XAML layout, then binds it to a navigation view model named after its own XAML
 * file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class NavigationCardsDescriptionListPage : ContentPage
    {
        public NavigationCardsDescriptionListPage()
        {
            InitializeComponent();
            // Here the view model receives "NavigationCardsDescriptionListPage.xaml".
            BindingContext = new NavigationViewModel ($"{GetType().Name}.xaml");
        }
    }
}
