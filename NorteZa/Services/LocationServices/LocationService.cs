using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorteZa.Services.LocationServices
{
    /// <summary>
    /// The device position through Xamarin.Essentials' Geolocation; null when there is no fix.
    /// </summary>
    public class LocationService : ILocationService
    {
        /// <summary>
        /// A fresh position, or the last known one when no fresh fix comes; a failure is tracked
        /// and gives null.
        /// </summary>
        public async Task<Location> GetCurrentLocation()
        {
            try
            {
                return await Geolocation.GetLocationAsync() ?? await Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        public async Task<Location> GetLastKnownLocation()
        {
            try
            {
                return await Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
    }
}
