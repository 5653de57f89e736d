/*
 * Shows a popup page built from compiled XAML, with bindings resolved against a
 * RepeatOrderSuccessViewModel that receives the constructor's page string.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.OrderPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RepeatOrderSuccessPopup : PopupPage
    {
        public RepeatOrderSuccessPopup(string _page)
        {
            InitializeComponent();
            
            // The string is passed to the view model unchanged, after InitializeComponent has
            // created the XAML elements.
            this.BindingContext = new RepeatOrderSuccessViewModel(_page);
        }
    }
}
