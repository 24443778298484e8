/*
 * Vehicle search preset that extends FeaturePreset with a search thumbnail, its coordinates and
 * size (all stored as strings), the search tab type, and free-text matching fields.
 */
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class VehicleItemPreset : FeaturePreset
    {
        public string SearchThumbnail { get; set; }
        public string CoordinateX { get; set; }
        public string CoordinateY { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }

        public SelectedTabVehicleSearch SearchType {get;set;}
        public string FreeTextMatching { get; set; }
        public string FreeTextWithout { get; set; }
        public string FreeTextSimilarity { get; set; }

        public VehicleItemPreset()
        {
        }
    }
}
