using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SharpDX;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// A shape over the video, in frame pixels. Vertices can be dragged one by one and the whole
    /// item can be moved.
    /// </summary>
    public abstract class VideoOverlayItem : ISceneDataItem, ICloneable
    {
        protected VideoOverlayItem()
        {
            IsVisible = true;
            IsRemovable = true;
            IsSelectable = true;
        }

        protected VideoOverlayItem(VideoOverlayItem other)
        {
            Title = other.Title;
            IsVisible = other.IsVisible;
            IsRemovable = other.IsRemovable;
            IsSelectable = other.IsSelectable;
            Status = other.Status;
            SceneData = other.SceneData;
        }

        public string Title { get; set; }

        /// <summary>
        /// Hidden items are neither drawn nor hit.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// The Del key leaves items that are not removable in place.
        /// </summary>
        public bool IsRemovable { get; set; }

        public bool IsSelectable { get; set; }

        public ItemStatuses Status { get; set; }

        public ISceneData SceneData { get; set; }

        public abstract Rect GetBounds();

        public abstract void Move(Vector delta);

        /// <summary>
        /// The vertices that can be dragged, in scene coordinates.
        /// </summary>
        public abstract IList<Point> GetVertices();

        public abstract void SetVertex(int index, Point point);

        /// <summary>
        /// Keeps the item at the same place relative to the frame when the frame size changes.
        /// </summary>
        public abstract void RespondSceneBoundsChange(Rect oldBounds, Rect newBounds);

        public virtual bool HitTest(Point point)
        {
            return GetBounds().Contains(point);
        }

        /// <summary>
        /// Index of the vertex within tolerance of the point, or -1.
        /// </summary>
        public int GetVertexIndex(Point point, double tolerance)
        {
            var vertices = GetVertices();
            for (var i = 0; i < vertices.Count; i++)
            {
                if ((vertices[i] - point).Length <= tolerance)
                {
                    return i;
                }
            }
            return -1;
        }

        public abstract object Clone();

        /// <summary>
        /// The frame gets a copy, so later edits do not change a frame being drawn.
        /// </summary>
        public virtual ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new VideoOverlaySceneItem((VideoOverlayItem)Clone());
        }

        protected static void CopyLabel(IOverlayLabel source, IOverlayLabel target)
        {
            target.ForeColor = source.ForeColor;
            target.FontSize = source.FontSize;
            target.FontName = source.FontName;
            target.Label = source.Label;
            target.IsLabelSet = source.IsLabelSet;
        }

        protected static Point Rescale(Point point, Rect oldBounds, Rect newBounds)
        {
            return new Point(
                (point.X - oldBounds.X) / oldBounds.Width * newBounds.Width + newBounds.X,
                (point.Y - oldBounds.Y) / oldBounds.Height * newBounds.Height + newBounds.Y);
        }
    }

    /// <summary>
    /// Frame copy of an item: the shape is drawn on the Shapes layer, its title on the Text layer
    /// and its vertex handles only while it is selected.
    /// </summary>
    public sealed class VideoOverlaySceneItem : ISceneItem
    {
        public VideoOverlaySceneItem(VideoOverlayItem item)
        {
            Item = item;
        }

        public VideoOverlayItem Item { get; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            switch (((VideoOverlayLayer)layer).LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    return Item.Status.HasFlag(ItemStatuses.Selected);
                case VideoOverlayLayer.VideoOverlayLayerType.Text:
                    return !string.IsNullOrEmpty(Item.Title);
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// An item given by a list of points: a closed polygon, an open polyline, a line or an
    /// axis-aligned rectangle (four points: top left, top right, bottom right, bottom left).
    /// </summary>
    public abstract class VideoOverlayShapeItem : VideoOverlayItem
    {
        private Point[] _points = Array.Empty<Point>();

        protected VideoOverlayShapeItem()
        {
            ShapeType = ShapeType.Polygon;
        }

        protected VideoOverlayShapeItem(VideoOverlayShapeItem other)
            : base(other)
        {
            _points = other._points.ToArray();
            ShapeType = other.ShapeType;
        }

        public Point[] Points
        {
            get { return _points; }
            set { _points = value ?? Array.Empty<Point>(); }
        }

        public ShapeType ShapeType { get; set; }

        /// <summary>
        /// Top left of the bounding box; setting it moves every point.
        /// </summary>
        public Point Location
        {
            get { return GetBounds().Location; }
            set { Move(value - Location); }
        }

        /// <summary>
        /// Size of the bounding box; setting it scales the points from the top left corner.
        /// </summary>
        public Size Size
        {
            get { var bounds = GetBounds(); return bounds.IsEmpty ? Size.Empty : bounds.Size; }
            set
            {
                var bounds = GetBounds();
                if (bounds.IsEmpty)
                {
                    return;
                }
                var sx = bounds.Width > 0 ? value.Width / bounds.Width : 1;
                var sy = bounds.Height > 0 ? value.Height / bounds.Height : 1;
                _points = _points.Select(p => new Point(bounds.X + (p.X - bounds.X) * sx, bounds.Y + (p.Y - bounds.Y) * sy)).ToArray();
            }
        }

        /// <summary>
        /// Finishes an edit: a rectangle is made axis-aligned again from the bounds of its points.
        /// </summary>
        public void AcceptShape()
        {
            if (ShapeType != ShapeType.Rectangle || _points.Length == 0)
            {
                return;
            }
            var bounds = GetBounds();
            _points = new[] { bounds.TopLeft, bounds.TopRight, bounds.BottomRight, bounds.BottomLeft };
        }

        public override Rect GetBounds()
        {
            if (_points.Length == 0)
            {
                return Rect.Empty;
            }
            var bounds = new Rect(_points[0], _points[0]);
            foreach (var point in _points)
            {
                bounds.Union(point);
            }
            return bounds;
        }

        public override void Move(Vector delta)
        {
            _points = _points.Select(p => p + delta).ToArray();
        }

        public override IList<Point> GetVertices()
        {
            return _points;
        }

        /// <summary>
        /// A rectangle keeps its right angles: the two corners next to the dragged one follow it.
        /// </summary>
        public override void SetVertex(int index, Point point)
        {
            if (index < 0 || index >= _points.Length)
            {
                return;
            }
            var points = _points.ToArray();
            points[index] = point;
            if (ShapeType == ShapeType.Rectangle && points.Length == 4)
            {
                // Corner order TL, TR, BR, BL: index ^ 1 shares the y, 3 - index shares the x.
                points[index ^ 1].Y = point.Y;
                points[3 - index].X = point.X;
            }
            _points = points;
        }

        public override void RespondSceneBoundsChange(Rect oldBounds, Rect newBounds)
        {
            if (oldBounds.Width <= 0 || oldBounds.Height <= 0)
            {
                return;
            }
            _points = _points.Select(p => Rescale(p, oldBounds, newBounds)).ToArray();
        }

        /// <summary>
        /// Closed shapes are hit inside; lines and polylines within a few pixels of a segment.
        /// </summary>
        public override bool HitTest(Point point)
        {
            if (_points.Length < 2)
            {
                return false;
            }
            if (ShapeType == ShapeType.Polyline || ShapeType == ShapeType.Line)
            {
                var tolerance = 5.0;
                for (var i = 0; i + 1 < _points.Length; i++)
                {
                    if (DistanceToSegment(point, _points[i], _points[i + 1]) <= tolerance)
                    {
                        return true;
                    }
                }
                return false;
            }
            var inside = false;
            for (int i = 0, j = _points.Length - 1; i < _points.Length; j = i++)
            {
                var a = _points[i];
                var b = _points[j];
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static double DistanceToSegment(Point p, Point a, Point b)
        {
            var ab = b - a;
            var lengthSquared = ab.LengthSquared;
            if (lengthSquared.Equals(0))
            {
                return (p - a).Length;
            }
            var t = Math.Max(0, Math.Min(1, Vector.Multiply(p - a, ab) / lengthSquared));
            return (p - (a + t * ab)).Length;
        }
    }

    /// <summary>
    /// An axis-aligned box; its four corners are its vertices.
    /// </summary>
    public abstract class VideoOverlayRectangleItem : VideoOverlayItem
    {
        private Rect _rectangle;

        protected VideoOverlayRectangleItem()
        {
        }

        protected VideoOverlayRectangleItem(VideoOverlayRectangleItem other)
            : base(other)
        {
            _rectangle = other._rectangle;
        }

        public Rect Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        public Point Location
        {
            get { return _rectangle.Location; }
            set { _rectangle.Location = value; }
        }

        public Size Size
        {
            get { return _rectangle.Size; }
            set { _rectangle.Size = value; }
        }

        public override Rect GetBounds()
        {
            return _rectangle;
        }

        public override void Move(Vector delta)
        {
            _rectangle.Offset(delta);
        }

        public override IList<Point> GetVertices()
        {
            return new[] { _rectangle.TopLeft, _rectangle.TopRight, _rectangle.BottomRight, _rectangle.BottomLeft };
        }

        /// <summary>
        /// Dragging a corner resizes the box; the opposite corner stays.
        /// </summary>
        public override void SetVertex(int index, Point point)
        {
            var vertices = GetVertices();
            if (index < 0 || index >= vertices.Count)
            {
                return;
            }
            _rectangle = new Rect(vertices[(index + 2) % 4], point);
        }

        public override void RespondSceneBoundsChange(Rect oldBounds, Rect newBounds)
        {
            if (oldBounds.Width <= 0 || oldBounds.Height <= 0)
            {
                return;
            }
            _rectangle = new Rect(Rescale(_rectangle.TopLeft, oldBounds, newBounds), Rescale(_rectangle.BottomRight, oldBounds, newBounds));
        }
    }

    /// <summary>
    /// The region of interest: the video outside its regions is covered with OverlayColor. The
    /// regions are items of their own; the ROI itself is not hit.
    /// </summary>
    public class Roi : VideoOverlayItem
    {
        /// <summary>
        /// Half-transparent black.
        /// </summary>
        public static readonly Color DefaultOverlayColor = new Color(0, 0, 0, 128);

        private readonly List<RoiRegion> _regions = new List<RoiRegion>();

        public Roi()
        {
            OverlayColor = DefaultOverlayColor;
            IsRemovable = false;
        }

        protected Roi(Roi other)
            : base(other)
        {
            OverlayColor = other.OverlayColor;
            _regions.AddRange(other._regions.Select(x => (RoiRegion)x.Clone()));
        }

        public IList<RoiRegion> Regions => _regions;

        public Color OverlayColor { get; set; }

        public override Rect GetBounds()
        {
            return SceneData?.Bounds ?? Rect.Empty;
        }

        public override bool HitTest(Point point)
        {
            return false;
        }

        public override void Move(Vector delta)
        {
            foreach (var region in _regions)
            {
                region.Move(delta);
            }
        }

        public override IList<Point> GetVertices()
        {
            return Array.Empty<Point>();
        }

        public override void SetVertex(int index, Point point)
        {
            throw new ArgumentOutOfRangeException(nameof(index), "A region of interest has no vertices of its own.");
        }

        public override void RespondSceneBoundsChange(Rect oldBounds, Rect newBounds)
        {
            foreach (var region in _regions.Where(x => x.SceneData == null))
            {
                region.RespondSceneBoundsChange(oldBounds, newBounds);
            }
        }

        public override object Clone()
        {
            return new Roi(this);
        }
    }

    /// <summary>
    /// One area the detector looks at.
    /// </summary>
    public class RoiRegion : VideoOverlayShapeItem
    {
        public RoiRegion()
        {
        }

        public RoiRegion(RoiRegion other)
            : base(other)
        {
            IconId = other.IconId;
        }

        public string IconId { get; set; }

        public override object Clone()
        {
            return new RoiRegion(this);
        }
    }

    /// <summary>
    /// A closed zone filled with BackColor.
    /// </summary>
    public class OverlayPolygon : VideoOverlayShapeItem
    {
        public OverlayPolygon()
        {
            BackColor = new Color(0, 120, 215, 96);
        }

        public OverlayPolygon(OverlayPolygon other)
            : base(other)
        {
            BackColor = other.BackColor;
        }

        public Color BackColor { get; set; }

        public override object Clone()
        {
            return new OverlayPolygon(this);
        }
    }

    /// <summary>
    /// An open line drawn in Color.
    /// </summary>
    public class OverlayPolyline : VideoOverlayShapeItem
    {
        public OverlayPolyline()
        {
            ShapeType = ShapeType.Polyline;
            Color = new Color(255, 200, 0, 255);
        }

        public OverlayPolyline(OverlayPolyline other)
            : base(other)
        {
            Color = other.Color;
        }

        public Color Color { get; set; }

        public override object Clone()
        {
            return new OverlayPolyline(this);
        }
    }

    /// <summary>
    /// A text label placed in a shape (a portal) or a box (a counter).
    /// </summary>
    public interface IOverlayLabel
    {
        Color ForeColor { get; set; }

        double FontSize { get; set; }

        string FontName { get; set; }

        string Label { get; set; }

        bool IsLabelSet { get; set; }
    }

    /// <summary>
    /// A box that shows a value (a counter) as text.
    /// </summary>
    public class OverlayCounter : VideoOverlayRectangleItem, IOverlayLabel
    {
        public OverlayCounter()
        {
            ForeColor = Color.White;
            FontSize = 12;
        }

        public OverlayCounter(OverlayCounter other)
            : base(other)
        {
            CopyLabel(other, this);
        }

        public Color ForeColor { get; set; }

        public double FontSize { get; set; }

        public string FontName { get; set; }

        public string Label { get; set; }

        public bool IsLabelSet { get; set; }

        public override object Clone()
        {
            return new OverlayCounter(this);
        }
    }

    /// <summary>
    /// A shape filled with BackColor that shows a linked value as text.
    /// </summary>
    public class OverlayPortal : VideoOverlayShapeItem, IOverlayLabel
    {
        public OverlayPortal()
        {
            BackColor = new Color(0, 0, 0, 128);
            ForeColor = Color.White;
            FontSize = 12;
        }

        public OverlayPortal(OverlayPortal other)
            : base(other)
        {
            BackColor = other.BackColor;
            CopyLabel(other, this);
        }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public double FontSize { get; set; }

        public string FontName { get; set; }

        public string Label { get; set; }

        public bool IsLabelSet { get; set; }

        public override object Clone()
        {
            return new OverlayPortal(this);
        }
    }

    /// <summary>
    /// A plain box, for example a size limit or a text area.
    /// </summary>
    public class OverlayRectangle : VideoOverlayRectangleItem
    {
        public OverlayRectangle()
        {
            Color = new Color4(0f, 1f, 0f, 1f);
        }

        public OverlayRectangle(OverlayRectangle other)
            : base(other)
        {
            Color = other.Color;
        }

        public Color4 Color { get; set; }

        public override object Clone()
        {
            return new OverlayRectangle(this);
        }
    }
}
