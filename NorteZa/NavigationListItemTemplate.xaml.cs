/*
 * Code-behind for a reusable Xamarin.Forms view whose content comes from XAML.
 */
using Xamarin.Forms;

namespace NorteZa
{
    public partial class NavigationListItemTemplate : ContentView
    {
        public NavigationListItemTemplate()
        {
            // Builds the XAML-defined child elements; they are unset before this call.
            InitializeComponent();
        }
    }
}
