// Stand-in for Rg.Plugins.Popup: where a popup's content comes from (PositionIn) or goes to
// (PositionOut). The XAML names Center, Left, Top and Bottom.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Top,
        Bottom
    }
}
