using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    /// <summary>A product's picture, name and price in the product grids.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductGridItemTemplate : ContentView
    {
        public ProductGridItemTemplate()
        {
            InitializeComponent();
        }
    }
}
