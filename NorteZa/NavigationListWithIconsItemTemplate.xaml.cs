/*
 * Xamarin.Forms content view whose constructor builds its layout from the paired XAML markup.
 */
using Xamarin.Forms;

namespace NorteZa
{
    public partial class NavigationListWithIconsItemTemplate : ContentView
    {
        public NavigationListWithIconsItemTemplate()
        {
            InitializeComponent();
        }
    }
}
