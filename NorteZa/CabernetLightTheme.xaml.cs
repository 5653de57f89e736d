/*
 * Resource dictionary whose entries are defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CabernetLightTheme : ResourceDictionary
    {
        /// <summary>
        /// Without this call the dictionary stays empty.
        /// </summary>
        public CabernetLightTheme() => InitializeComponent();
    }
}
