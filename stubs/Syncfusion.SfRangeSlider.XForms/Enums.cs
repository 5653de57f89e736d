// Stand-in for Syncfusion.SfRangeSlider.XForms: the enums the app's XAML names.
namespace Syncfusion.SfRangeSlider.XForms
{
    public enum Orientation
    {
        Horizontal
    }

    public enum TickPlacement
    {
        Inline
    }
}
