using CarouselView.FormsPlugin.Abstractions;

namespace NorteZa
{
    /// <summary>The carousel the article pages use for their related articles.</summary>
    public class ExtendedCarouselViewControl : CarouselViewControl
    {
    }
}
