// Stand-in for Xamarin.Forms.GoogleMaps (MapSpan): a region of the map given by its centre and
// its extent in degrees.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public sealed class MapSpan
    {
        // Mean Earth radius; one degree of latitude is 2 * pi * R / 360, about 111 km.
        private const double EarthRadiusMeters = 6371008.8;
        private const double MetersPerDegree = 2 * Math.PI * EarthRadiusMeters / 360.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Abs(latitudeDegrees), 180.0);
            LongitudeDegrees = Math.Min(Math.Abs(longitudeDegrees), 360.0);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>Half the north-south extent.</summary>
        public Distance Radius => Distance.FromMeters(LatitudeDegrees * MetersPerDegree / 2);

        /// <summary>
        /// The square region around center reaching radius in every direction; longitude
        /// degrees widen with latitude because meridians converge.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2 * radius.Meters / MetersPerDegree;
            double cos = Math.Cos(center.Latitude * Math.PI / 180.0);
            double longitudeDegrees = cos > 1e-9 ? latitudeDegrees / cos : 360.0;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
