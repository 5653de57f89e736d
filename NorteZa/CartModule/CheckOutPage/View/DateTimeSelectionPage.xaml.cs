/*
 * Page built from compiled XAML, where choosing a date in its picker drops focus from that picker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.CartModule.CheckOutPage.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimeSelectionPage : ContentPage
    {
        public DateTimeSelectionPage()
        {
            InitializeComponent();
        }
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Runs on each selection, releasing focus once a date is chosen.
            DatePicker.Unfocus();
        }
    }
}
