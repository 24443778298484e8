/*
 * Saved per-camera preset for a search-interest setup: the camera ID, a checked state, the drawn
 * areas, capture mode and active-cell text.
 */
using System.Collections.Generic;
using System.Windows;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class CameraPresetItem
    {
        public string CameraID { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add areas without a null check.
        /// </summary>
        public List<DrawAreaPresetItem> AreaList { get; set; } = new List<DrawAreaPresetItem>();
        public bool IsCurrentCamera { get; set; }
        public ImageCaptureMode CaptureMode { get; set; }
        public string DragAreaActiveCell { get; set; }
    }
}
