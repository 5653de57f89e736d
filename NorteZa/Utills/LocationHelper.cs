using System.Threading.Tasks;
using NorteZa.Services.LocationServices;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Essentials;

namespace NorteZa.Utills
{
    /// <summary>
    /// Static access to the device position for code that has no LocationService of its own; it
    /// asks the ILocationService registered in Locator.
    /// </summary>
    public static class LocationHelper
    {
        public static Task<Location> GetCurrentLocation()
        {
            return Locator.Instance.Resolve<ILocationService>().GetCurrentLocation();
        }

        public static Task<Location> GetLastKnownLocation()
        {
            return Locator.Instance.Resolve<ILocationService>().GetLastKnownLocation();
        }
    }
}
