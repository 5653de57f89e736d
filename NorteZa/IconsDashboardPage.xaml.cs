/*
 * Loads the page's compiled XAML and sets a navigation view model as its binding context.
 */
using Rg.Plugins.Popup.Services;
using UXDivers.Grial;
using Xamanimation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconsDashboardPage : ContentPage
    {
        public IconsDashboardPage()
        {
            InitializeComponent();
            // Passes the runtime type name plus ".xaml", for example "IconsDashboardPage.xaml".
            BindingContext = new NavigationViewModel(GetType().Name + ".xaml");
        }
    }
}
