/*
 * Defines a XAML-compiled content page whose constructor only loads its markup.
 */
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.HomePage.ViewModel;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Extensions;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomaMaincategoryPage : ContentPage
	{
		public HomaMaincategoryPage ()
		{
			// Builds the controls declared in XAML, so any code using named elements must come
			// after this call.
			InitializeComponent ();
		}
	}
}
