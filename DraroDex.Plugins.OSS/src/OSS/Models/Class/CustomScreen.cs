/*
 * Describes one display: its virtual, working-area and real bounds as integer System.Drawing
 * rectangles, device name, primary flag and WPF DPI scale.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class CustomScreen
    {
        public Rectangle VirtualResolution;
        public Rectangle WorkingArea;
        public Rectangle RealResolution;
        public string DeviceName;
        public bool Primary;
        public DpiScale DpiScale;

    }
}
