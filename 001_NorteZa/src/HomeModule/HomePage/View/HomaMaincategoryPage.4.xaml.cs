using Autofac;
using NorteZa.CommonSource.BottomNavigationModule.View.PagesHost;
using NorteZa.CommonSource.Helpers;
using NorteZa.CommonSource.ViewModel;
using NorteZa.Di;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Responsive.cs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomaMaincategoryPage : ContentPage
    {
    }
}
