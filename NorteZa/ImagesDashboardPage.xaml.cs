/*
 * Xamarin.Forms page that builds its compiled XAML layout, then binds to a navigation view model
 * named after its XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using UXDivers.Grial;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagesDashboardPage : ContentPage
    {
        public ImagesDashboardPage()
        {
            InitializeComponent();
            // GetType() gives the runtime type, so here the argument is
            // "ImagesDashboardPage.xaml", but a subclass would pass its own name.
            BindingContext = new NavigationViewModel($"{GetType().Name}.xaml");
        }
    }
}
