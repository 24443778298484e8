/*
 * Data shapes for interest-image presets: per camera, its capture mode, active cell string and
 * list of saved areas; a location's active and horizontal cells, mapped to the JSON names
 * active_cells and horizontal_cells; and a capture mode paired with its grid row and column
 * counts.
 */
using System.Collections.Generic;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class InterestImagePresetItem
    {
        public string CameraID { get; set; }
        public ImageCaptureMode RadioType { get; set; }
        public string DragAreaActiveCell { get; set; }
        public List<DrawAreaPresetItem> AreaList { get; set; } = new List<DrawAreaPresetItem>();
    }
    public class LocationItem
    {
        [Newtonsoft.Json.JsonProperty("active_cells")]
        public string ActiveCells { get; set; }
        [Newtonsoft.Json.JsonProperty("horizontal_cells")]
        public string HorizontalCells { get; set; }
    }
    public class RatiosType
    {
        public ImageCaptureMode CaptureMode;
        public int RowCount;
        public int ColCount;
    }
}
