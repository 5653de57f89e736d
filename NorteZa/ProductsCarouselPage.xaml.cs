/*
 * Fills a carousel with one product page per entry in the catalog view model's list, building them
 * in the constructor after the XAML loads.
 */
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsCarouselPage : CarouselPage
    {
        public ProductsCarouselPage()
        {
            InitializeComponent();

            var items = new ProductsCatalogViewModel(null);


            // Pages are added by index, so swipe order matches list order.
            for (int i = 0; i < items.List.Count; i++)
            {
                Children.Add(new ProductItemViewPage(items.List[i]));
            }

        }
    }
}
