// Stand-in for Xamarin.Essentials: AppInfo.Version, the app's version, taken from the loaded NorteZa
// assembly (1.0.0.0 when it has none).
using System;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static Version Version
        {
            get
            {
                var app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "NorteZa");
                return app?.GetName().Version ?? new Version(1, 0, 0, 0);
            }
        }
    }
}
