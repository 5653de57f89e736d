/*
 * Code-behind for a XAML content page whose constructor only builds the layout declared in its
 * markup.
 */
using NorteZa.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Views.FailPages.PageNotFound.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageNotFoundPage : ContentPage
    {
        public PageNotFoundPage()
        {
            // Creates the controls defined in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
