/*
 * Plain value types for a map: a latitude and longitude pair and a view made of such a point and a
 * zoom level.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Garvanex.Infrastructure.Ui
{
    /// <summary>
    /// A WGS84 position in degrees.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public struct GeoCoordinate
    {
        public GeoCoordinate(double latitude, double longitude)
            : this()
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public override string ToString()
        {
            // Up to six decimals, in the current culture: 48.1371079 and 11.5753822 become
            // "48.137108; 11.575382" under English formatting.
            return string.Format(CultureInfo.CurrentCulture, "{0:0.######}; {1:0.######}", Latitude, Longitude);
        }
    }

    /// <summary>
    /// A map view position: the centre coordinate and the zoom level.
    /// </summary>
    [Serializable]
    public struct GeoPosition
    {
        public GeoPosition(GeoCoordinate coordinate, double zoom)
            : this()
        {
            Coordinate = coordinate;
            Zoom = zoom;
        }

        public GeoCoordinate Coordinate { get; set; }

        public double Zoom { get; set; }
    }
}
