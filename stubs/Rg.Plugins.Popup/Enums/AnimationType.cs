// Stand-in for Rg.Plugins.Popup: the AnimationType enum. The app only names the type (a using alias
// in SuccessPopup); the members list the animations this stand-in has.
namespace Rg.Plugins.Popup.Enums
{
    public enum AnimationType
    {
        Move,
        Scale
    }
}
