using SharpDX;
using Size = System.Windows.Size;

namespace Garvanex.D2D
{
    public static class VideoOverlayExtensions
    {
        /// <summary>
        /// A WPF size as a SharpDX float size (relative sizes of overlay items).
        /// </summary>
        public static Size2F ToSize2F(this Size size)
        {
            return new Size2F((float)size.Width, (float)size.Height);
        }

        /// <summary>
        /// A GDI+ float size as a SharpDX float size.
        /// </summary>
        public static Size2F ToSize2F(this System.Drawing.SizeF size)
        {
            return new Size2F(size.Width, size.Height);
        }

        /// <summary>
        /// The colour without its alpha.
        /// </summary>
        public static Color3 ToColor3(this Color4 color)
        {
            return new Color3(color.Red, color.Green, color.Blue);
        }

        /// <summary>
        /// A byte colour as a GDI+ colour, alpha included.
        /// </summary>
        public static System.Drawing.Color ToColor(this Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
