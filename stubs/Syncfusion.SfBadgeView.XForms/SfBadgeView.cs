// Stand-in for Syncfusion.SfBadgeView.XForms: the app declares the badge XAML namespace and using
// lines but places no badge, so the view only wraps its content.
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public class SfBadgeView : ContentView
    {
    }
}
