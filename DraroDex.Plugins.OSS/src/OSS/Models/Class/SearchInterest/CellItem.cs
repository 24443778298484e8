/*
 * Image dimensions plus cell width and height values, including separate last-cell values. These
 * are typed object, alongside a capture mode field.
 */
using System.Windows;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class CellItem
    {
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public object WidthCell { get; set; }
        public object HeightCell { get; set; }
        public object WidthLastCell { get; set; }
        public object HeightLastCell { get; set; }

        public ImageCaptureMode CaptureMode;
    }
}
