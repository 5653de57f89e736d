/*
 * Code-behind for a navigation page whose two constructors each load the XAML layout, one also
 * passing a root page to the base.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace NorteZa.Helpers.CustomViews.CustomNavigationView
{
    public partial class CustomNavigationView
    {
        public CustomNavigationView()
        {
            InitializeComponent();
        }

        public CustomNavigationView(Xamarin.Forms.Page root): base(root)
        {
            InitializeComponent();
        }
    }
}
