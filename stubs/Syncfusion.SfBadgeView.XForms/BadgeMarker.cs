// Stand-in for Syncfusion.SfBadgeView.XForms: holds the Syncfusion.SfBadgeView.XForms namespace,
// which the app names only in a using line.
namespace Syncfusion.SfBadgeView.XForms
{
    public static class BadgeMarker
    {
    }
}
