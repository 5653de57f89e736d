/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class NavigationCardsDescriptionListItemTemplate : ContentView
    {
        public NavigationCardsDescriptionListItemTemplate()
        {
            // Loads the XAML-declared child elements; they are unavailable until this runs.
            InitializeComponent();
        }
    }
}
