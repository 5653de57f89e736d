/*
 * Side menu view loaded from compiled XAML, whose list clears each selection so tapped rows never
 * stay highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.UtilityModule.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideMenuContentView : ContentView
    {
        public SideMenuContentView()
        {
            InitializeComponent();
        }

        private void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection re-raises ItemSelected with a null item, which simply assigns
            // null again.
            listView.SelectedItem = null;
        }
    }
}
