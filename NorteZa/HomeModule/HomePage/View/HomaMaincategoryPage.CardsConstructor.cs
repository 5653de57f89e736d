/*
 * Constructs the page by loading its XAML layout, which the XamlCompilation attribute compiles
 * ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.HomePage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomaMaincategoryPage : ContentPage
    {
        public HomaMaincategoryPage ()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent ();
        }
    }
}
