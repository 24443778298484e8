/*
 * Carries one detected-face thumbnail: its source system type, the base64 image, an upper-body box
 * held as nullable ints that may be left unset, and a face box held as strings. It has no
 * behaviour; every value is stored and read exactly as given.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class DetectFaceThumbnailItem
    {
        public Constants.SystemType SourceType { get; set; }
        public string Base64Thumbnail { get; set; }
        public int? UpperBodyCoordinateX { get; set; }
        public int? UpperBodyCoordinateY { get; set; }
        public int? UpperBodyWidth { get; set; }
        public int? UpperBodyHeight { get; set; }
        public string FaceCoordinateXStr { get; set; }
        public string FaceCoordinateYStr { get; set; }
        public string FaceWidthStr { get; set; }
        public string FaceHeightStr { get; set; }
    }
}
