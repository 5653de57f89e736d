// Stand-in for FFImageLoading.Svg.Forms (FFImageLoading.Svg.Forms.SvgCachedImage): a CachedImage
// for SVG sources. The app only names the namespace.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
