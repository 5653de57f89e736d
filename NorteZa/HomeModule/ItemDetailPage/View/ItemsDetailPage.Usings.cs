using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Syncfusion.XForms.TabView;
using Syncfusion.SfAutoComplete.XForms;
using static NorteZa.Utills.Constants;
using Autofac;
using NorteZa.HomeModule.HomePage.View;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using NorteZa.HomeModule.ItemDetailPage.Model;
using NorteZa.Utills;
using NorteZa.UserModule;

namespace NorteZa.HomeModule.ItemDetailPage.View
{
    public partial class ItemsDetailPage : BaseContentPage
    {
    }
}
