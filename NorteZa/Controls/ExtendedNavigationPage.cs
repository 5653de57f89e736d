// Missing app class (NorteZa.Controls.ExtendedNavigationPage), written from NavigationService:
// the app's root navigation page, a NavigationPage around the first page.
using Xamarin.Forms;

namespace NorteZa.Controls
{
    public class ExtendedNavigationPage : NavigationPage
    {
        public ExtendedNavigationPage()
        {
        }

        public ExtendedNavigationPage(Page root) : base(root)
        {
        }
    }
}
