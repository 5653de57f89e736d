// Stand-in for Xamarin.Forms.Extended.InfiniteScrolling: what InfiniteScrollBehavior needs from a
// list's ItemsSource to load the next page.
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public interface IInfiniteScrollLoader
    {
        bool CanLoadMore { get; }

        bool IsLoadingMore { get; }

        Task LoadMoreAsync();
    }
}
