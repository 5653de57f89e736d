// Stand-in for Syncfusion.SfAutoComplete.XForms: holds the platform namespaces the app names only
// in using lines; there is no platform UI off-device.
namespace Syncfusion.SfAutoComplete.XForms.UIForAndroid
{
    public static class AndroidMarker
    {
    }
}

namespace Syncfusion.SfAutoComplete.XForms.UIForiOS
{
    public static class IosMarker
    {
    }
}
