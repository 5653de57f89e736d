using Autofac;
using NorteZa.HomeModule.HomePage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomaMaincategoryPage : ContentPage
    {
    }
}
