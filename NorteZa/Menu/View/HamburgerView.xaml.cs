/*
 * Constructs an embeddable view (not a standalone page) whose layout is loaded from compiled XAML
 * when created.
 */
using NorteZa.Menu.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.Menu.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HamburgerView : ContentView
    {
        public HamburgerView()
        {
            InitializeComponent();
        }
    }
}
