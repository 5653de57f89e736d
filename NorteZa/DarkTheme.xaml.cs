using UXDivers.Grial;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// This is the dark color scheme used for the theme. To learn more about Grial Framework, check the documentation: https://uxdivers.com/grial/docs
    /// </summary>
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Loads the keys defined in DarkTheme.xaml; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
