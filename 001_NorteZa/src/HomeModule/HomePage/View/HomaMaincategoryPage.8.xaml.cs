using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.SharedComponents.HeaderSearchComponent.View;
using Autofac;
using NorteZa.AppPatterns.AppDialog.View;
using NorteZa.ApplicationWrapper;
using NorteZa.AppPatterns.Navigator.Nav;
using NorteZa.CMSModule.Menu.Model.POJO.Responses;
using NorteZa.CMSModule.Menu.View;
using NorteZa.CMSModule.Menu.ViewModel;
using NorteZa.HomeModule.HomePage.Model.POJO.Responses;
using NorteZa.HomeModule.HomePage.View.UserControls;
using NorteZa.SharedComponents.ProductFavouriteComponent.View;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomaMaincategoryPage : ContentPage {
    }
}
