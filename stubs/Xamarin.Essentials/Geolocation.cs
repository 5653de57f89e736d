// Stand-in for Xamarin.Essentials: the device position. There is no GPS here, so both calls return
// a copy of Geolocation.Position, which starts in central Colombo; a test may set another position
// or null (no fix).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Location Position { get; set; } = new Location(6.9271, 79.8612);

        public static Task<Location> GetLocationAsync() => Task.FromResult(Copy());

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Copy());

        private static Location Copy()
        {
            Location position = Position;
            return position == null ? null : new Location(position.Latitude, position.Longitude);
        }
    }
}
