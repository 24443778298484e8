/*
 * Carries one camera's identifier, IP address, two timestamps and a thumbnail image, with no
 * behaviour.
 */
using System;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Models
{
    public class MediaInfo
    {
        public string CameraID { get; set; }
        public DateTime PlayDate { get; set; }
        public DateTime ItemDate { get; set; }
        public ImageSource ThumbnailImage { get; set; }
        public string CameraIP { get; set; }
    }
}
