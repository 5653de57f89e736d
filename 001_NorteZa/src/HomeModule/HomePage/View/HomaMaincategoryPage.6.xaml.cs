using FFImageLoading.Work;
using Microsoft.AppCenter.Crashes;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.HomePage.ViewModel;

namespace NorteZa.HomeModule.HomePage.View
{
	public partial class HomaMaincategoryPage : ContentPage
	{
	}
}
