// Stand-in for Xamarin.Essentials: Browser.OpenAsync records and prints the address (see
// UriLog); no browser is started.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        private static readonly UriLog Opened = new UriLog("browser");

        /// <summary>Every address opened so far, oldest first.</summary>
        public static IReadOnlyList<string> OpenedUris => Opened.Snapshot;

        public static void ClearOpenedUris() => Opened.Clear();

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }
            Opened.Add(uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }
}
