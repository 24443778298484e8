/*
 * Serializable entry for a camera in a checkable list: a checked flag, a camera name and three
 * string identifiers.
 */
using System;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable]
    public class MapCameraItem
    {
        public MapCameraItem()
        {

        }
        public bool IsChecked { get; set; }
        public string CameraName { get; set; }
        public string CameraId { get; set; }
        public string SrvIdCamera { get; set; }
        public string ItemID { get; set; }
    }
}
