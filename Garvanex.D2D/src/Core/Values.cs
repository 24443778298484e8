using System;
using System.Windows;
using SharpDX;
using Point = System.Windows.Point;

namespace Garvanex.D2D
{
    /// <summary>
    /// A view position relative to the scene: centre X and Y in 0..1 of the scene size, and the
    /// zoom in 0..1 of the controller's zoom range.
    /// </summary>
    public struct PtzData : IEquatable<PtzData>
    {
        public PtzData(double x, double y)
            : this(x, y, 0)
        {
        }

        public PtzData(double x, double y, double zoom)
            : this()
        {
            X = x;
            Y = y;
            Zoom = zoom;
        }

        public PtzData(Point center, double zoom)
            : this(center.X, center.Y, zoom)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Zoom { get; set; }

        public bool Equals(PtzData other)
        {
            return X.Equals(other.X) && Y.Equals(other.Y) && Zoom.Equals(other.Zoom);
        }

        public override bool Equals(object obj)
        {
            return obj is PtzData && Equals((PtzData)obj);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Zoom.GetHashCode() * 17);
        }

        public static bool operator ==(PtzData a, PtzData b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(PtzData a, PtzData b)
        {
            return !a.Equals(b);
        }
    }

    /// <summary>
    /// Which icon bitmap to draw and the colour to tint it with (null keeps its own colours).
    /// </summary>
    public struct BitmapInfo : IEquatable<BitmapInfo>
    {
        public BitmapInfo(string id, Color4? color)
            : this()
        {
            Id = id;
            Color = color;
        }

        public string Id { get; private set; }

        public Color4? Color { get; private set; }

        public bool Equals(BitmapInfo other)
        {
            return string.Equals(Id, other.Id) && Nullable.Equals(Color, other.Color);
        }

        public override bool Equals(object obj)
        {
            return obj is BitmapInfo && Equals((BitmapInfo)obj);
        }

        public override int GetHashCode()
        {
            return (Id ?? string.Empty).GetHashCode() ^ Color.GetHashCode();
        }
    }

    /// <summary>
    /// A line segment in scene coordinates.
    /// </summary>
    public struct Line
    {
        public Line(double x1, double y1, double x2, double y2)
            : this(new Point(x1, y1), new Point(x2, y2))
        {
        }

        public Line(Point point1, Point point2)
            : this()
        {
            Point1 = point1;
            Point2 = point2;
        }

        public Point Point1 { get; set; }

        public Point Point2 { get; set; }
    }
}
