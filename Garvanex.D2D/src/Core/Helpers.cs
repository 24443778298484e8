using System;
using System.Windows;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using SharpDX.Direct2D1;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D
{
    /// <summary>
    /// View and geo maths shared by the controllers and items.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Highest latitude the Web-Mercator square shows.
        /// </summary>
        public const double MaxLatitude = 85.05112877980659;

        /// <summary>
        /// Turns a client (pixel) point into scene coordinates through the inverse of the view
        /// transform.
        /// </summary>
        public static Point TransformClientPoint(ISceneData data, Point clientPoint)
        {
            var matrix = data.Transform;
            if (!matrix.HasInverse)
            {
                return clientPoint;
            }
            matrix.Invert();
            return matrix.Transform(clientPoint);
        }

        /// <summary>
        /// Clamps value into [min, max]; returns true when it was already inside.
        /// </summary>
        public static bool CheckBounds(ref double value, double min, double max)
        {
            if (value < min)
            {
                value = min;
                return false;
            }
            if (value > max)
            {
                value = max;
                return false;
            }
            return true;
        }

        public static Vector2 Clamp(Vector2 value, Vector2 min, Vector2 max)
        {
            return new Vector2(Math.Min(Math.Max(value.X, min.X), max.X), Math.Min(Math.Max(value.Y, min.Y), max.Y));
        }

        /// <summary>
        /// Rotates a vector clockwise (screen y points down) by the given degrees.
        /// </summary>
        public static Vector Rotate(Vector vector, double degrees)
        {
            var radians = degrees * Math.PI / 180.0;
            var cos = Math.Cos(radians);
            var sin = Math.Sin(radians);
            return new Vector(vector.X * cos - vector.Y * sin, vector.X * sin + vector.Y * cos);
        }

        /// <summary>
        /// Web-Mercator projection of a coordinate into the square bounds: longitude -180..180 runs
        /// left to right, north is at the top.
        /// </summary>
        public static Point GeoCoordinateToPoint(this GeoCoordinate coordinate, Rect bounds)
        {
            var latitude = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, coordinate.Latitude));
            var x = (coordinate.Longitude + 180.0) / 360.0;
            var sinLatitude = Math.Sin(latitude * Math.PI / 180.0);
            var y = 0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);
            return new Point(bounds.X + x * bounds.Width, bounds.Y + y * bounds.Height);
        }

        /// <summary>
        /// Inverse of GeoCoordinateToPoint.
        /// </summary>
        public static GeoCoordinate PointToGeoCoordinate(this Point point, Rect bounds)
        {
            var x = (point.X - bounds.X) / bounds.Width;
            var y = (point.Y - bounds.Y) / bounds.Height;
            var longitude = x * 360.0 - 180.0;
            var latitude = 90.0 - 360.0 * Math.Atan(Math.Exp((y - 0.5) * 2 * Math.PI)) / Math.PI;
            return new GeoCoordinate(latitude, longitude);
        }

        public static Point Transform(GeoCoordinate coordinate, Rect bounds)
        {
            return GeoCoordinateToPoint(coordinate, bounds);
        }

        public static GeoCoordinate Transform(Point point, Rect bounds)
        {
            return PointToGeoCoordinate(point, bounds);
        }
    }

    /// <summary>
    /// Geometry and drawing helpers tied to Direct2D types.
    /// </summary>
    public static class HelpersD2D
    {
        /// <summary>
        /// Shortens delta so that bounds moved by it stays inside limit; a side that already lies
        /// outside can only move back in.
        /// </summary>
        public static void ConstrainDelta(ref Vector delta, Rect bounds, Rect limit)
        {
            if (bounds.IsEmpty || limit.IsEmpty)
            {
                return;
            }
            delta.X = Constrain(delta.X, limit.Left - bounds.Left, limit.Right - bounds.Right);
            delta.Y = Constrain(delta.Y, limit.Top - bounds.Top, limit.Bottom - bounds.Bottom);
        }

        private static double Constrain(double value, double min, double max)
        {
            if (value < 0 && value < min)
            {
                return Math.Min(0, min);
            }
            if (value > 0 && value > max)
            {
                return Math.Max(0, max);
            }
            return value;
        }

        public static RectangleF GetIntersection(RectangleF a, RectangleF b)
        {
            var left = Math.Max(a.Left, b.Left);
            var top = Math.Max(a.Top, b.Top);
            var right = Math.Min(a.Right, b.Right);
            var bottom = Math.Min(a.Bottom, b.Bottom);
            if (right <= left || bottom <= top)
            {
                return RectangleF.Empty;
            }
            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Saves the target's transform and antialias modes and puts them back on Dispose.
        /// </summary>
        public static IDisposable DrawingStateBlock(RenderTarget renderTarget)
        {
            return new StateBlock(renderTarget);
        }

        private sealed class StateBlock : IDisposable
        {
            private readonly RenderTarget _renderTarget;
            private readonly SharpDX.Mathematics.Interop.RawMatrix3x2 _transform;
            private readonly AntialiasMode _antialiasMode;
            private readonly TextAntialiasMode _textAntialiasMode;

            public StateBlock(RenderTarget renderTarget)
            {
                _renderTarget = renderTarget;
                _transform = renderTarget.Transform;
                _antialiasMode = renderTarget.AntialiasMode;
                _textAntialiasMode = renderTarget.TextAntialiasMode;
            }

            public void Dispose()
            {
                _renderTarget.Transform = _transform;
                _renderTarget.AntialiasMode = _antialiasMode;
                _renderTarget.TextAntialiasMode = _textAntialiasMode;
            }
        }
    }
}
