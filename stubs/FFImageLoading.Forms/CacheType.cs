// Stand-in for FFImageLoading (FFImageLoading.Cache.CacheType): which cache levels an operation touches.
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        /// <summary>Both the memory and the disk cache.</summary>
        All = 0,
    }
}
