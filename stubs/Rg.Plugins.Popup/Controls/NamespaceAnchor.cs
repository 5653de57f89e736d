// Stand-in for Rg.Plugins.Popup: the app imports Rg.Plugins.Popup.Controls but uses nothing from it,
// so this namespace holds only this empty marker (a using needs the namespace to exist).
namespace Rg.Plugins.Popup.Controls
{
    internal static class NamespaceAnchor
    {
    }
}
