using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemDetailPage.View
{
    /// <summary>
    /// Parallax variant of the item detail page (ItemsDetailParalexViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsDetailParalexPage : ContentPage
    {
        public ItemsDetailParalexPage()
        {
            InitializeComponent();
        }
    }
}
