using NorteZa.Adapter;
using NorteZa.BasePage;
using NorteZa.Converter;
using NorteZa.DependencyServices;
using NorteZa.GloabalResourceModule.GlobalResourceView;
using NorteZa.GloabalResources;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Location;
using NorteZa.LoginModule.LoginPage.Page;
using NorteZa.LoginModule.LoginPage.Page.Validation;
using NorteZa.Models;
using NorteZa.Popups;
using NorteZa.Popups.Filter.Model;
using NorteZa.Popups.Filter.View;
using NorteZa.Popups.Product.Dimensions;
using NorteZa.Popups.Product.Group;
using NorteZa.Popups.QRScanner.View;
using NorteZa.Popups.Sort.Model;
using NorteZa.Popups.Sort.View;
using NorteZa.Popups.Store.Model;
using NorteZa.Popups.Store.View;
using NorteZa.ProductDetailsModule.View;
using NorteZa.ProductListByCategory.View;
using NorteZa.Services.NetworkService;
using NorteZa.Utils;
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
		/// <summary>
		/// Home page listing the store's main product categories; its layout is declared entirely
		/// in the page's compiled XAML.
		/// </summary>
		public HomaMaincategoryPage ()
		{
			// Builds the XAML-declared elements and assigns named fields; code using those fields
			// must run after this call.
			InitializeComponent ();
		}
	}
}
