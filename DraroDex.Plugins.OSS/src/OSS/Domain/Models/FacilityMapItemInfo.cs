using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// One item placed on a facility map (AIMapInfo.FacilityMapItems): a camera or a button,
    /// its position as a fraction of the map image, and for a camera its viewing direction
    /// (degrees) and range length.
    /// </summary>
    public class FacilityMapItemInfo
    {
        public string ItemId { get; set; }
        public string Name { get; set; }
        public Constants.FacilityMapItemTypes LinkType { get; set; }
        public double X_Percent { get; set; }
        public double Y_Percent { get; set; }
        public double Direction { get; set; }
        public double Length { get; set; }
    }
}
