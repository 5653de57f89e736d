/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled ahead of time and hidden from the
 * designer.
 */
using System.ComponentModel;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.ItemSearchPage.View
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemSearchPage : ContentPage
    {
        public ItemSearchPage ()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent ();
        }
    }
}
