using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.CataloguesAndDealsPage.View
{
    /// <summary>
    /// Shows the deals catalogue at the address its view model reads from settings.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CataloguesAndDealsWebViewPage : ContentPage
    {
        public CataloguesAndDealsWebViewPage()
        {
            InitializeComponent();
        }
    }
}
