/*
 * Code-behind for a Xamarin.Forms view whose content is built from XAML markup during
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class SamplesListItemTemplate : ContentView
    {
        public SamplesListItemTemplate()
        {
            InitializeComponent();
        }
    }
}
