// Stand-in for Android.Runtime.ResourceIdManager (Xamarin.Android): the Android head's generated
// Resource class calls UpdateIdValues from its static constructors. On this machine there is no
// resource table to patch, so the ids keep the values aapt gave them.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        static bool _idsUpdated;

        public static void UpdateIdValues()
        {
            _idsUpdated = true;
        }
    }
}
