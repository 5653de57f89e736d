using NorteZa.CartModule.Components.Models;
using NorteZa.CartModule.Components.ViewModels;
using NorteZa.CartModule.Models;
using NorteZa.CartModule.Models.APIModal.Request.GetProductspackage;
using NorteZa.CartModule.Models.APIModal.Response;
using NorteZa.CartModule.Models.APIModal.Response.GetProductspackage;
using NorteZa.CartModule.Models.APIModal.Response.HomePageBannerCollection;
using NorteZa.CartModule.Models.APIModal.Response.MixedPackageCategories;
using NorteZa.CartModule.Models.APIModal.Response.MixPackageDetails;
using NorteZa.CartModule.Models.APIModal.Response.ProductPackage;
using NorteZa.CartModule.Models.ObjectModel;
using NorteZa.CartModule.Services;
using NorteZa.HomeModule.Models.ApiResponse;
using NorteZa.HomeModule.ViewModels;
using NorteZa.MasterPageModule.PageModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.HomeModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The constructor does nothing besides loading the markup.
        /// </summary>
        public HomePage()
        {
            // Builds the layout declared in the page's markup file. Named elements from the markup
            // are only assigned after this call, so code using them must come after it.
            InitializeComponent();
        }
    }
}
