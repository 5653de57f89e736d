using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    /// <summary>One product on its own page (a page of ProductsCarouselPage); its title is the product's name.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductItemViewPage : ContentPage
    {
        public ProductItemViewPage(ProductData product)
        {
            InitializeComponent();
            BindingContext = product;
        }
    }
}
