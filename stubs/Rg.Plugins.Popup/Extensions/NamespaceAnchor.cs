// Stand-in for Rg.Plugins.Popup: the app imports Rg.Plugins.Popup.Extensions but calls nothing from
// it, so this namespace holds only this empty marker (a using needs the namespace to exist).
namespace Rg.Plugins.Popup.Extensions
{
    internal static class NamespaceAnchor
    {
    }
}
