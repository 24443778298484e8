/*
 * Serializable snapshot of one drawn area: its index and rectangle, plus the image and displayed
 * sizes recorded when it was drawn.
 */
using System.Windows;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class DrawAreaPresetItem
    {
        public AreaIndex AreaIndex { get; set; }
        public Int32Rect RectArea { get; set; }

        public double OriginImageWidth { get; set; }
        public double OriginImageHeight { get; set; }
        public double OriginActualWidth { get; set; }
        public double OriginActualHeight { get; set; }
    }
}
