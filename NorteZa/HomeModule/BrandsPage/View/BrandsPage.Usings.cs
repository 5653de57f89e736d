using FFImageLoading;
using NorteZa.Helpers;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.CampaignPage.View;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemListPage.Model;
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
using Newtonsoft.Json.Linq;

namespace NorteZa.HomeModule.BrandsPage.View
{
    public partial class BrandsPage : ContentPage
    {
    }
}
