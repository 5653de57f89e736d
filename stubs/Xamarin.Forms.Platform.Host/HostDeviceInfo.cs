// Stand-in for the Android DeviceInfo that Forms.Init assigns to Device.Info: a 1080x2340 phone at
// density 3 (360x780 dp), held in portrait.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostDeviceInfo : DeviceInfo
    {
        public HostDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(360, 780);

        public override double ScalingFactor => 3;
    }
}
