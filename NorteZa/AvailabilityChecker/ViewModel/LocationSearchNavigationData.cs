/*
 * Passes an async callback for a chosen outlet and its search text to the location search popup.
 */
using NorteZa.AvailabilityChecker.Model;
using System;
using System.Threading.Tasks;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    public class LocationSearchNavigationData
    {
        public Func<Outlet, string, Task> Callback;

        public LocationSearchNavigationData(Func<Outlet, string, Task> callback)
        {
            Callback = callback;
        }
    }
}  
