// Stand-in for FFImageLoading.Transformations (FFImageLoading.Transformations.CircleTransformation):
// crops an image to a circle. The app only names the namespace (using lines and an unused xmlns).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public string Key => "CircleTransformation";
    }
}
