using NorteZa.HomeModule.HomePage.ViewModel;
using Autofac;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View {
    public partial class HomaMaincategoryPage : ContentPage {
    }
}
