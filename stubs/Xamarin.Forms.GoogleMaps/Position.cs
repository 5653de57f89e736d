// Stand-in for Xamarin.Forms.GoogleMaps (Position): a latitude/longitude pair in degrees.
// Latitude is clamped to [-90, 90]; a longitude outside [-180, 180] is wrapped into it.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = longitude >= -180.0 && longitude <= 180.0 ? longitude : Wrap(longitude);
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool Equals(Position other) => Latitude == other.Latitude && Longitude == other.Longitude;

        public override bool Equals(object obj) => obj is Position other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);

        public static bool operator ==(Position left, Position right) => left.Equals(right);

        public static bool operator !=(Position left, Position right) => !left.Equals(right);

        private static double Wrap(double longitude)
        {
            double shifted = (longitude + 180.0) % 360.0;
            if (shifted < 0)
            {
                shifted += 360.0;
            }

            return shifted - 180.0;
        }
    }
}
