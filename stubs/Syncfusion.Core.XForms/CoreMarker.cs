// Stand-in for Syncfusion.Core.XForms: the app only names the namespace Syncfusion.XForms.Core
// (a using line); it uses none of its types.
namespace Syncfusion.XForms.Core
{
    /// <summary>
    /// Holds the Syncfusion.XForms.Core namespace so the app's using line resolves.
    /// </summary>
    public static class CoreMarker
    {
    }
}
