using Autofac;
using NorteZa.HomeModule.HomePage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    public partial class HomaMaincategoryPage : ContentPage
    {
    }
}
