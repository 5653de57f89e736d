// Stand-in for Xamarin.Essentials: the record of addresses Browser and Launcher were asked to open.
// Nothing is opened on this machine; each address is printed and kept for a test to read.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    internal sealed class UriLog
    {
        private readonly object sync = new object();
        private readonly List<string> uris = new List<string>();
        private readonly string tag;

        public UriLog(string tag)
        {
            this.tag = tag;
        }

        public IReadOnlyList<string> Snapshot
        {
            get
            {
                lock (sync)
                {
                    return uris.ToArray();
                }
            }
        }

        public void Add(string uri)
        {
            lock (sync)
            {
                uris.Add(uri);
            }
            System.Console.WriteLine($"[{tag}] open {uri}");
        }

        public void Clear()
        {
            lock (sync)
            {
                uris.Clear();
            }
        }
    }
}
