using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Order.ViewModel;
using NorteZa.Utills;
using FFImageLoading.Work;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    public partial class HomaMaincategoryPage : ContentPage
    {
    }
}
