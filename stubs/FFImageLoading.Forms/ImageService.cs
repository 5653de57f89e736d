// Stand-in for FFImageLoading (FFImageLoading.ImageService): the shared image cache. There is no
// download or decoding here; the service only records which image keys are cached so that
// invalidation really removes them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Cache;

namespace FFImageLoading
{
    public class ImageService
    {
        private static readonly Lazy<ImageService> instance = new Lazy<ImageService>(() => new ImageService());

        private readonly HashSet<string> cachedKeys = new HashSet<string>(StringComparer.Ordinal);
        private readonly object gate = new object();

        public static ImageService Instance => instance.Value;

        /// <summary>Records that the image with this key is held in the cache.</summary>
        internal void AddToCache(string key, CacheType cacheType)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            lock (gate)
            {
                cachedKeys.Add(key);
            }
        }

        internal bool IsCached(string key)
        {
            lock (gate)
            {
                return key != null && cachedKeys.Contains(key);
            }
        }

        /// <summary>
        /// Removes the key from the cache; with removeSimilar also every key that starts with it
        /// (variants of the same image, e.g. other sizes).
        /// </summary>
        internal Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar)
        {
            if (string.IsNullOrEmpty(key))
            {
                return Task.CompletedTask;
            }

            lock (gate)
            {
                if (removeSimilar)
                {
                    cachedKeys.RemoveWhere(k => k.StartsWith(key, StringComparison.Ordinal));
                }
                else
                {
                    cachedKeys.Remove(key);
                }
            }

            return Task.CompletedTask;
        }
    }
}
