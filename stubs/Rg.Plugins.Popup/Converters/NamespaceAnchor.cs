// Stand-in for Rg.Plugins.Popup: the app imports Rg.Plugins.Popup.Converters.TypeConverters but uses
// nothing from it (Easing values convert through Xamarin.Forms' own converter), so this namespace
// holds only this empty marker (a using needs the namespace to exist).
namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    internal static class NamespaceAnchor
    {
    }
}
