/*
 * Converts sizes, points and rectangles between System.Drawing, WPF and SharpDX types. It also
 * maps geometry to and from a 0..1 relative form against a reference size, and converts colours to
 * and from hex text. ToRelative and ToAbsolute undo each other while the reference size is
 * non-zero; a zero dimension maps to 0 and cannot be restored. The colour helpers pass through
 * SharpDX Color bytes, so precision finer than one step in 255 is lost.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using SharpDX;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Garvanex.D2D
{
    /// <summary>
    /// Conversions between WinForms/System.Drawing, WPF geometry and SharpDX types, and the
    /// relative (0..1) form the layouts are stored in.
    /// </summary>
    public static class GeometryExtensions
    {
        /// <summary>
        /// Negative widths and heights pass through unchanged here.
        /// </summary>
        public static Size2 ToSize2(this System.Drawing.Size size)
        {
            return new Size2(size.Width, size.Height);
        }

        public static Size ToSize(this System.Drawing.Size size)
        {
            // WPF Size refuses negative dimensions, so negative widths or heights are clamped to 0
            // rather than throwing.
            return new Size(Math.Max(0, size.Width), Math.Max(0, size.Height));
        }

        public static Size ToWindowsSize(this System.Drawing.SizeF size)
        {
            return new Size(Math.Max(0, size.Width), Math.Max(0, size.Height));
        }

        public static Size ToWindowsSize(this System.Drawing.Size size)
        {
            return new Size(Math.Max(0, size.Width), Math.Max(0, size.Height));
        }

        public static System.Drawing.SizeF ToSizeF(this Size size)
        {
            return new System.Drawing.SizeF((float)size.Width, (float)size.Height);
        }

        public static Point ToPoint(this System.Drawing.Point point)
        {
            return new Point(point.X, point.Y);
        }

        public static Point ToPoint(this System.Drawing.PointF point)
        {
            return new Point(point.X, point.Y);
        }

        public static System.Drawing.PointF ToPointF(this Point point)
        {
            return new System.Drawing.PointF((float)point.X, (float)point.Y);
        }

        public static Vector2 ToVector2(this Point point)
        {
            return new Vector2((float)point.X, (float)point.Y);
        }

        public static Point ToPoint(this Vector2 vector)
        {
            return new Point(vector.X, vector.Y);
        }

        public static Point ToRelative(this Point point, Size size)
        {
            // Divides by the reference size, e.g. (50, 30) in a 200 by 100 size gives (0.25, 0.3);
            // a zero reference dimension yields 0 on that axis through Divide.
            return new Point(Divide(point.X, size.Width), Divide(point.Y, size.Height));
        }

        public static Point ToAbsolute(this Point point, Size size)
        {
            // Multiplies back, so (0.25, 0.3) with a 200 by 100 size gives (50, 30) again.
            return new Point(point.X * size.Width, point.Y * size.Height);
        }

        public static Size ToRelative(this Size value, Size size)
        {
            return new Size(Divide(value.Width, size.Width), Divide(value.Height, size.Height));
        }

        public static Size ToAbsolute(this Size value, Size size)
        {
            return new Size(value.Width * size.Width, value.Height * size.Height);
        }

        public static Rect ToRelative(this Rect rect, Size size)
        {
            // Rect.Empty is handed back unchanged instead of being scaled, so an empty rectangle
            // stays empty in both directions.
            if (rect.IsEmpty)
            {
                return rect;
            }
            return new Rect(rect.Location.ToRelative(size), rect.Size.ToRelative(size));
        }

        public static Rect ToAbsolute(this Rect rect, Size size)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }
            return new Rect(rect.Location.ToAbsolute(size), rect.Size.ToAbsolute(size));
        }

        /// <summary>
        /// Gives the same result as ToAbsolute.
        /// </summary>
        public static Rect ToAbosolute(this Rect rect, Size size)
        {
            return rect.ToAbsolute(size);
        }

        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
        }

        /// <summary>
        /// The smallest rectangle around all of them; Rect.Empty for none.
        /// </summary>
        public static Rect Union(this IEnumerable<Rect> rects)
        {
            // Rect.Empty is the neutral start, since a union with it gives the other rectangle;
            // one rect returns itself and none returns Empty. Rect is a struct, so Union changes
            // this local copy in place.
            var result = Rect.Empty;
            foreach (var rect in rects)
            {
                result.Union(rect);
            }
            return result;
        }

        public static RectangleF ToRectangleF(this Rect rect)
        {
            return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        /// <summary>
        /// Takes two corners in any order, e.g. (10, 40) and (30, 20) give left 10, top 20, width
        /// 20 and height 20.
        /// </summary>
        public static RectangleF GetRectangleF(this Vector2 point1, Vector2 point2)
        {
            var left = Math.Min(point1.X, point2.X);
            var top = Math.Min(point1.Y, point2.Y);
            return new RectangleF(left, top, Math.Abs(point2.X - point1.X), Math.Abs(point2.Y - point1.Y));
        }

        private static double Divide(double value, double by)
        {
            // Only an exact zero is caught; a tiny non-zero divisor still divides.
            return by.Equals(0.0) ? 0.0 : value / by;
        }
    }

    /// <summary>
    /// Colour conversions; layouts store colours as "#rrggbb" (or "#aarrggbb" when translucent).
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Opaque colours get six digits; otherwise alpha leads, so alpha 128 on pure red gives
        /// "#80ff0000". Each channel is rounded to a byte by the Color conversion.
        /// </summary>
        public static string ToHtmlColor(this Color4 color)
        {
            var c = (Color)color;
            return c.A == 255
                ? string.Format(CultureInfo.InvariantCulture, "#{0:x2}{1:x2}{2:x2}", c.R, c.G, c.B)
                : string.Format(CultureInfo.InvariantCulture, "#{0:x2}{1:x2}{2:x2}{3:x2}", c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Parses "#rrggbb" or "#aarrggbb"; null, empty or unreadable text gives null.
        /// </summary>
        public static Color4? ToColor(this string html)
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                return null;
            }
            // Surrounding whitespace and every leading '#' are dropped before the length check.
            var text = html.Trim().TrimStart('#');
            uint value;
            // HexNumber accepts only hex digits with no sign or prefix, and any length other than
            // 6 or 8 is rejected.
            if ((text.Length != 6 && text.Length != 8) || !uint.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return null;
            }
            if (text.Length == 6)
            {
                // Six digits carry no alpha, so the top byte is set full: "336699" becomes
                // 0xff336699, an opaque colour.
                value |= 0xff000000;
            }
            // Shifts and byte casts split the value in aarrggbb order.
            var a = (byte)(value >> 24);
            var r = (byte)(value >> 16);
            var g = (byte)(value >> 8);
            var b = (byte)value;
            return new Color(r, g, b, a).ToColor4();
        }

        public static Color4 ToColor(this System.Drawing.Color color)
        {
            return new Color(color.R, color.G, color.B, color.A).ToColor4();
        }

        public static System.Drawing.Color ToColor(this Color4 color)
        {
            var c = (Color)color;
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
        }
    }
}
