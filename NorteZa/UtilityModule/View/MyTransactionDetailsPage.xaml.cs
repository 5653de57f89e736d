/*
 * Code-behind for a XAML-compiled content page whose only work is building its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorteZa.Helpers;
using Acr.UserDialogs;

namespace NorteZa.UtilityModule.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTransactionDetailsPage : ContentPage
    {
        public MyTransactionDetailsPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
