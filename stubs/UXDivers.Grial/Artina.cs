// Stand-in for UXDivers.Artina.Shared: the app imports this namespace but names nothing from it.
namespace UXDivers.Artina.Shared
{
    internal static class NamespaceAnchor
    {
    }
}
