// Stand-in for Xamarin.Forms.GoogleMaps (Pin, PinType): a marker on the map.
namespace Xamarin.Forms.GoogleMaps
{
    public enum PinType
    {
        Generic = 0,
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        /// <summary>Marker rotation in degrees.</summary>
        public float Rotation { get; set; }

        /// <summary>Any object the app attaches to the pin.</summary>
        public object Tag { get; set; }

        public bool IsDraggable { get; set; }
    }
}
