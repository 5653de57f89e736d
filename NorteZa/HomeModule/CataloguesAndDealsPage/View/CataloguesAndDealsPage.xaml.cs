using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.CataloguesAndDealsPage.View
{
    /// <summary>
    /// Lists the deals catalogue; its button opens the catalogue in CataloguesAndDealsWebViewPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CataloguesAndDealsPage : ContentPage
    {
        public CataloguesAndDealsPage()
        {
            InitializeComponent();
        }
    }
}
