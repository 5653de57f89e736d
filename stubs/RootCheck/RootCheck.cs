// Stand-in for the RootCheck plugin: RootCheck.Current.IsDeviceRooted(). This machine is not a
// rooted phone, so the answer is always false.
using RootCheckPlugin;

namespace Xamarin.Forms.RootCheck
{
    public static class RootCheck
    {
        public static IRootCheck Current { get; } = new RootCheckImplementation();
    }
}

namespace RootCheckPlugin
{
    public interface IRootCheck
    {
        bool IsDeviceRooted();
    }

    public class RootCheckImplementation : IRootCheck
    {
        public bool IsDeviceRooted()
        {
            return false;
        }
    }
}
