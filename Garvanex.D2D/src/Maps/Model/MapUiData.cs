using System;
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps.ImageMap
{
    /// <summary>
    /// XML record of an image map's layout: the map size and the background picture's place and
    /// size relative to it.
    /// </summary>
    [Serializable]
    [XmlRoot("CsMapUiData")]
    public class CsMapUiData
    {
        public SizeF Size;
        public PointF RelativeImageLocation;
        public SizeF RelativeImageSize;
    }
}

namespace Garvanex.D2D.Maps.GeoMap
{
    /// <summary>
    /// XML record of a geo map's view: the home position and whether the view stays locked to it.
    /// </summary>
    [Serializable]
    [XmlRoot("GeoMapUiData")]
    public class GeoMapUiData
    {
        public GeoPosition HomePosition;
        public bool LockPosition;
    }
}
