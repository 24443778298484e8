/*
 * Holds a geographic coordinate together with a direction value and a timestamp.
 */
using System;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps.GeoMap
{
    public struct GeoData
    {
        public GeoCoordinate Coordinate { get; set; }

        public double Direction { get; set; }

        public DateTime DateTime { get; set; }
    }
}
