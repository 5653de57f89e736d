using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>A category of the kit's navigation lists and dashboards.</summary>
    public class NavigationItemData
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>Glyph of the icon font.</summary>
        public string Icon { get; set; }

        public Color BackgroundColor { get; set; }

        /// <summary>Image file or address shown behind the item.</summary>
        public string BackgroundImage { get; set; }

        public int ItemCount { get; set; }
    }
}
