using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>A small counter bubble: its Text over its BackgroundColor.</summary>
    public class Badge : Label
    {
        public Badge()
        {
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
        }
    }
}
