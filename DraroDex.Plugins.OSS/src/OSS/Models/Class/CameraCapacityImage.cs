/*
 * Serializable wrapper that holds a single BitmapImage in a settable property.
 */
using System;
using System.Windows.Media.Imaging;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable()]
    public class CameraCapacityImage
    {
        public BitmapImage ImageSource { get; set; }
    }
}
