// Stand-in for CarouselView.FormsPlugin (CarouselViewOrientation, IndicatorsShape): carousel options.
namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal = 0,
    }

    public enum IndicatorsShape
    {
        Square = 0,
    }
}
