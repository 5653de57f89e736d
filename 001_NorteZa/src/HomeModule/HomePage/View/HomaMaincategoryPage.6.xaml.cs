using FFImageLoading.Work;
using Microsoft.AppCenter.Crashes;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorteZa.Common;
using NorteZa.Common.Client;
using NorteZa.HomeModule.HomePage.Common;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.HomePage.OA;
using NorteZa.HomeModule.HomePage.ViewModel;

namespace NorteZa.HomeModule.HomePage.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomaMaincategoryPage : ContentPage
	{
	}
}
