// Stand-in for Xamarin.Essentials: Launcher.OpenAsync records and prints the address (see
// UriLog); no other app is started.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        private static readonly UriLog Opened = new UriLog("launcher");

        /// <summary>Every address opened so far, oldest first.</summary>
        public static IReadOnlyList<string> OpenedUris => Opened.Snapshot;

        public static void ClearOpenedUris() => Opened.Clear();

        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException(nameof(uri));
            }
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }
}
