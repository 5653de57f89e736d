/*
 * Backs a XAML resource dictionary whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlackSunTheme : ResourceDictionary
    {
        public BlackSunTheme()
        {
            // Fills the dictionary with the resources declared in its XAML.
            InitializeComponent();
        }
    }
}
