// Stand-in for Microsoft.AppCenter.Crashes: there is no crash service here, so a tracked error and
// its properties are written to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            string details = properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine($"[crashes] {exception?.GetType().FullName}: {exception?.Message}{details}");
            if (exception != null)
            {
                Console.Error.WriteLine(exception.ToString());
            }
        }
    }
}
