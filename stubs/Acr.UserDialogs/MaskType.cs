// Stand-in for Acr.UserDialogs: how a loading indicator covers the screen. Kept only as a value.
namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }
}
