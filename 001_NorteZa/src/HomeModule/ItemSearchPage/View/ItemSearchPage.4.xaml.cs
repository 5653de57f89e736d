using System.ComponentModel;
using System.Reactive.Linq;
using NorteZa.AdModule.Model;
using NorteZa.Api.AdModule.Service;
using NorteZa.BasketPage.ViewModels;
using NorteZa.Controls;
using NorteZa.CustomDialog;
using NorteZa.CustomDialog.Model;
using NorteZa.CustomDialog.ViewModel;
using NorteZa.GlobalResources;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.HomeModule.ItemListPage.View;
using NorteZa.HomeModule.ItemSearchPage.Model;
using NorteZa.Services;
using NorteZa.Services.LocalDBService;
using NorteZa.Services.LocalDBService.DatabaseModel;
using NorteZa.Services.Logout;
using NorteZa.Utilities;
using NorteZa.Utilities.Enum;
using NorteZa.Utilities.Helper;
using NorteZa.Utilities.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class ItemSearchPage : ContentPage
    {
    }
}
