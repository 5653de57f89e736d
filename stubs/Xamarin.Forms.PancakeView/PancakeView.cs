// Stand-in for Xamarin.Forms.PancakeView (Xamarin.Forms.PancakeView.PancakeView): a ContentView
// with rounded corners, borders and shadows. The app only names the namespace, so no styling
// properties are needed.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
    }
}
