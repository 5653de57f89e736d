// Stand-in for FFImageLoading (FFImageLoading.Work.ITransformation): an image transformation.
// The app only names the namespace; FFImageLoading.Transformations implements this.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        /// <summary>Identifies the transformation and its settings in cache keys.</summary>
        string Key { get; }
    }
}
