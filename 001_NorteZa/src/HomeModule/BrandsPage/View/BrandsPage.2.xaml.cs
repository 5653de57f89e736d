using FFImageLoading;
using NorteZa.Helpers;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.CampaignPage.View;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemListPage.Model;
using NorteZa.Resources;
using NorteZa.Services.RestConnection.ApiManager;
using NorteZa.Services.RestConnection.ServiceConstants;
using NorteZa.Services.RestConnection.ServiceManager;
using NorteZa.Services.UserService;
using NorteZa.Utility;
using NorteZa.ViewModels;
using NorteZa.ViewModels.AccountSignUpPages;
using Newtonsoft.Json;
using SkiaSharp;
using Syncfusion.SfBadgeView.XForms;
using Syncfusion.XForms.TabView;
using Xamanimation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorteZa.HomeModule.BrandsPage.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services;
using NorteZa.Services.Styles;
using Newtonsoft.Json.Linq;
using NorteZa.ViewModels.BaseViewModels;
using NorteZa.Helpers.Analytics;

namespace NorteZa.HomeModule.BrandsPage.View
{
    public partial class BrandsPage : ContentPage
    {
    }
}
