/*
 * Location contract returning a Xamarin.Essentials Location for the current or last known
 * position.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorteZa.Services.LocationServices
{
    public interface ILocationService
    {
        Task<Location> GetCurrentLocation();
        Task<Location> GetLastKnownLocation();
    }
}
