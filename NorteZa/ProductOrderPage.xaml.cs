/*
 * Code-behind for a XAML page whose only behavior is loading its compiled markup when constructed.
 */
using FFImageLoading;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class ProductOrderPage : ContentPage
    {
        public ProductOrderPage()
        {
            // Builds the page's elements from its XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }


    }
}
