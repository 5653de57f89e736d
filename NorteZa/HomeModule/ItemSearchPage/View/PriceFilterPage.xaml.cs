/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; it adds no logic of
 * its own.
 */
using NorteZa.Helpers;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Extended;
using Xamarin.Essentials;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceFilterPage : ContentPage
    {
        public PriceFilterPage()
        {
			// Builds the XAML-defined controls; named elements stay null until this runs.
			InitializeComponent();
        }

	}
}
