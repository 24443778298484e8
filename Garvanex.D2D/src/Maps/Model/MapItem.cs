using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Serialization;
using SharpDX;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// An element placed on a map, at Location in scene coordinates.
    /// </summary>
    public abstract class MapItem : ISceneDataItem, ICloneable, IUiPropertiesProvider
    {
        private IUiProperties _uiProperties;

        protected MapItem()
        {
        }

        protected MapItem(MapItem other)
        {
            Location = other.Location;
            Status = other.Status;
            Title = other.Title;
            IsSelectable = other.IsSelectable;
            IsTitleVisible = other.IsTitleVisible;
            WarnEndTime = other.WarnEndTime;
            BlinkEndTime = other.BlinkEndTime;
            SceneData = other.SceneData;
        }

        public Point Location { get; set; }

        public ItemStatuses Status { get; set; }

        public string Title { get; set; }

        public bool IsSelectable { get; set; }

        public bool IsTitleVisible { get; set; }

        /// <summary>
        /// While set and not reached, the item is drawn highlighted.
        /// </summary>
        public DateTime? WarnEndTime { get; set; }

        /// <summary>
        /// While set and not reached, the item blinks.
        /// </summary>
        public DateTime? BlinkEndTime { get; set; }

        /// <summary>
        /// The map the item belongs to; set when the item is added to the map's items.
        /// </summary>
        public ISceneData SceneData { get; set; }

        public abstract object Clone();

        public abstract ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);

        public virtual bool HitTest(MapData data, Point point)
        {
            return GetPlacementBounds(data).Contains(point);
        }

        /// <summary>
        /// Hit test in client pixels, for items drawn at a fixed place on the screen; scene items
        /// are never hit this way.
        /// </summary>
        public virtual bool HitTestClient(MapData data, Point clientPoint)
        {
            return false;
        }

        /// <summary>
        /// The area the item covers in scene coordinates.
        /// </summary>
        public virtual Rect GetPlacementBounds(MapData data)
        {
            return new Rect(Location, new Size(0, 0));
        }

        public virtual HandleType GetHandleTypeByPoint(MapData data, Point point)
        {
            return HandleType.None;
        }

        /// <summary>
        /// Moves the given grip to the point; an item without grips only accepts None.
        /// </summary>
        public virtual void SetHandleLoction(MapData data, HandleType handleType, Point point)
        {
            if (handleType != HandleType.None)
            {
                throw new ArgumentOutOfRangeException(nameof(handleType));
            }
        }

        public IUiProperties GetUiProperties()
        {
            return _uiProperties ?? (_uiProperties = CreateUiProperties());
        }

        protected abstract IUiProperties CreateUiProperties();

        /// <summary>
        /// Grip size in client pixels, turned into scene units by the current scale.
        /// </summary>
        protected static Vector HandleSize(MapData data)
        {
            const double size = 10;
            return new Vector(size / data.ScaleVector.X, size / data.ScaleVector.Y);
        }

        protected static bool IsNear(MapData data, Point handle, Point point)
        {
            var size = HandleSize(data);
            return Math.Abs(handle.X - point.X) <= size.X && Math.Abs(handle.Y - point.Y) <= size.Y;
        }
    }

    /// <summary>
    /// An item drawn as an icon of a fixed pixel size (times IconScale) centred on its location,
    /// with its title below.
    /// </summary>
    public abstract class MapIconItem : MapItem
    {
        public const double IconSize = 32;

        protected MapIconItem()
        {
            IconScale = 1.0;
            TextScale = 1.0;
            IsSelectable = true;
            IsTitleVisible = true;
        }

        protected MapIconItem(MapIconItem other)
            : base(other)
        {
            DefaultIconId = other.DefaultIconId;
            IconId = other.IconId;
            IconColor = other.IconColor;
            TitleColor = other.TitleColor;
            IconOutlineColor = other.IconOutlineColor;
            TitleOutlineColor = other.TitleOutlineColor;
            IconScale = other.IconScale;
            TextScale = other.TextScale;
            IsConnected = other.IsConnected;
        }

        public string DefaultIconId { get; set; }

        /// <summary>
        /// The icon chosen for this item; null uses DefaultIconId.
        /// </summary>
        public string IconId { get; set; }

        public Color4? IconColor { get; set; }

        public Color4? TitleColor { get; set; }

        public Color4? IconOutlineColor { get; set; }

        public Color4? TitleOutlineColor { get; set; }

        public double IconScale { get; set; }

        public double TextScale { get; set; }

        /// <summary>
        /// Connection state of the linked resource; null when unknown, which draws no status icon.
        /// </summary>
        public bool? IsConnected { get; set; }

        public string GetRenderIconId()
        {
            return IconId ?? DefaultIconId;
        }

        public override Rect GetPlacementBounds(MapData data)
        {
            var width = IconSize * IconScale / data.ScaleVector.X;
            var height = IconSize * IconScale / data.ScaleVector.Y;
            return new Rect(Location.X - width / 2, Location.Y - height / 2, width, height);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new MapIconItemUiProperties(this);
        }

        /// <summary>
        /// The layout as XML: location relative to the map size, icon, colours and scales.
        /// </summary>
        protected string GetUiData(MapData scene)
        {
            return FillUiData(new MapIconItemUiData(), scene).SerializeXml();
        }

        protected bool SetUiData(MapData scene, string xml)
        {
            MapIconItemUiData inst;
            if (!xml.TryDeserializeXml(out inst))
            {
                return false;
            }
            ApplyUiData(inst, scene);
            return true;
        }

        protected T FillUiData<T>(T data, MapData scene) where T : MapIconItemUiData
        {
            data.RelativeLocation = Location.ToRelative(scene.Size).ToPointF();
            data.IconId = IconId;
            data.IconColor = IconColor?.ToHtmlColor();
            data.TitleColor = TitleColor?.ToHtmlColor();
            data.IconOutlineColor = IconOutlineColor?.ToHtmlColor();
            data.TitleOutlineColor = TitleOutlineColor?.ToHtmlColor();
            data.IconScale = IconScale;
            data.TextScale = TextScale;
            return data;
        }

        /// <summary>
        /// A stored scale of 0 means "not set" and becomes 1.
        /// </summary>
        protected void ApplyUiData(MapIconItemUiData data, MapData scene)
        {
            Location = data.RelativeLocation.ToPoint().ToAbsolute(scene.Size);
            IconId = data.IconId;
            IconColor = data.IconColor.ToColor();
            TitleColor = data.TitleColor.ToColor();
            IconOutlineColor = data.IconOutlineColor.ToColor();
            TitleOutlineColor = data.TitleOutlineColor.ToColor();
            IconScale = !Equals(data.IconScale, 0.0) ? data.IconScale : 1.0;
            TextScale = !Equals(data.TextScale, 0.0) ? data.TextScale : 1.0;
        }
    }

    /// <summary>
    /// An item drawn as a shape through its points (scene coordinates).
    /// </summary>
    public abstract class MapShapeItem : MapItem
    {
        private int _activeVertex = -1;

        protected MapShapeItem()
        {
            Points = new Point[0];
            TextScale = 1.0;
            ShowTitle = true;
        }

        protected MapShapeItem(MapShapeItem other)
            : base(other)
        {
            Points = other.Points == null ? null : (Point[])other.Points.Clone();
            ShapeType = other.ShapeType;
            PlacementPriority = other.PlacementPriority;
            Color = other.Color;
            OutlineColor = other.OutlineColor;
            TitleColor = other.TitleColor;
            TitleOutlineColor = other.TitleOutlineColor;
            TextScale = other.TextScale;
            ShowTitle = other.ShowTitle;
            LockScale = other.LockScale;
        }

        public Point[] Points { get; set; }

        public ShapeType ShapeType { get; set; }

        /// <summary>
        /// Items with a higher priority are placed (and hit) before others of lower priority.
        /// </summary>
        public int PlacementPriority { get; set; }

        public Color4? Color { get; set; }

        public Color4? OutlineColor { get; set; }

        public Color4? TitleColor { get; set; }

        public Color4? TitleOutlineColor { get; set; }

        public double TextScale { get; set; }

        public bool ShowTitle { get; set; }

        /// <summary>
        /// Scale the shape was drawn at; 0 when it follows the map.
        /// </summary>
        public double LockScale { get; set; }

        /// <summary>
        /// Centre of mass of the polygon; the mean of the points for degenerate shapes.
        /// </summary>
        public Point Centroid
        {
            get
            {
                var points = Points ?? new Point[0];
                if (points.Length == 0)
                {
                    return Location;
                }
                double area = 0, cx = 0, cy = 0;
                for (var i = 0; i < points.Length; i++)
                {
                    var p0 = points[i];
                    var p1 = points[(i + 1) % points.Length];
                    var cross = p0.X * p1.Y - p1.X * p0.Y;
                    area += cross;
                    cx += (p0.X + p1.X) * cross;
                    cy += (p0.Y + p1.Y) * cross;
                }
                if (Math.Abs(area) < 1e-12)
                {
                    return new Point(points.Average(p => p.X), points.Average(p => p.Y));
                }
                area *= 0.5;
                return new Point(cx / (6 * area), cy / (6 * area));
            }
        }

        public override Rect GetPlacementBounds(MapData data)
        {
            var points = Points ?? new Point[0];
            if (points.Length == 0)
            {
                return base.GetPlacementBounds(data);
            }
            return points.Select(p => new Rect(p, new Size(0, 0))).Union();
        }

        /// <summary>
        /// Inside the polygon (even-odd rule), or on the line for open shapes.
        /// </summary>
        public override bool HitTest(MapData data, Point point)
        {
            var points = Points ?? new Point[0];
            if (points.Length < 3 || ShapeType == ShapeType.Polyline || ShapeType == ShapeType.Line)
            {
                var tolerance = HandleSize(data).X / 2;
                for (var i = 0; i + 1 < points.Length; i++)
                {
                    if (DistanceToSegment(point, points[i], points[i + 1]) <= tolerance)
                    {
                        return true;
                    }
                }
                return false;
            }

            var inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                if ((points[i].Y > point.Y) != (points[j].Y > point.Y)
                    && point.X < (points[j].X - points[i].X) * (point.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        public override HandleType GetHandleTypeByPoint(MapData data, Point point)
        {
            var points = Points ?? new Point[0];
            for (var i = 0; i < points.Length; i++)
            {
                if (IsNear(data, points[i], point))
                {
                    _activeVertex = i;
                    return HandleType.Vertex;
                }
            }
            _activeVertex = -1;
            return HandleType.None;
        }

        /// <summary>
        /// Moves the vertex found by the last GetHandleTypeByPoint, kept inside the map bounds.
        /// </summary>
        public override void SetHandleLoction(MapData data, HandleType handleType, Point point)
        {
            if (handleType != HandleType.Vertex || _activeVertex < 0 || Points == null || _activeVertex >= Points.Length)
            {
                base.SetHandleLoction(data, HandleType.None, point);
                return;
            }
            var bounds = data.Bounds;
            Points[_activeVertex] = new Point(Math.Min(Math.Max(point.X, bounds.Left), bounds.Right), Math.Min(Math.Max(point.Y, bounds.Top), bounds.Bottom));
        }

        /// <summary>
        /// Moving the shape moves all its points along with the location.
        /// </summary>
        public void MoveTo(Point location)
        {
            var delta = location - Location;
            Location = location;
            if (Points != null)
            {
                Points = Points.Select(p => p + delta).ToArray();
            }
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
    /// The drawing passes of a map, in order.
    /// </summary>
    public class MapLayer : EnumLayer<MapLayer.MapLayerType, MapLayer>
    {
        public enum MapLayerType
        {
            SlippyMap,
            Sectors,
            Items,
            Handles,
            Text,
            Attribution
        }
    }

    /// <summary>
    /// Kinds of items a map holds; the numbers are stored in the server's map items.
    /// </summary>
    public enum MapItemType
    {
        Camera = 0,
        MapLink = 1,
        UserButton = 2,
        SharedLayout = 3,
        Door = 4,
        Indicator = 5,
        Webpage = 6,
        DataChannel = 7,
        Zone = 8,
        SecurityPartition = 9,
        SecurityZone = 10,
        SecurityOutput = 11,
        ControlPanel = 12,
        AccessControl = 13
    }

    /// <summary>
    /// Builds maps and map items of one kind of client.
    /// </summary>
    public interface IMapDataFactory
    {
        MapData CreateMapData();

        MapItem CreateMapItem(MapData data, MapItemType type);
    }

    /// <summary>
    /// A map item filled from its server record, with the resources it may link to by id.
    /// </summary>
    public interface IInitializableMapItem
    {
        bool Initialize(MapData data, CentralServer.MapItem mapItem, IDictionary<int, CentralServer.IResource> resources);
    }

    /// <summary>
    /// An item whose position follows a live feed.
    /// </summary>
    public interface ITrackable
    {
        bool IsLocationTrackable { get; }
    }

    public interface IMapEditorController : IMapController
    {
        IList<MapItem> SelectedItems { get; }

        MapItem GetActiveItem();

        void RemoveSelectedItems();

        void AddItem(MapItem item, System.Drawing.Point clientPoint);

        bool HitTest(System.Drawing.Point clientPoint);

        void Fit();

        void Reset();

        void Touch();

        event EventHandler Touched;

        event EventHandler ItemsCollectionUpdated;
    }

    public interface IMapClientController : IMapController
    {
        PtzData PtzData { get; set; }

        Rect RelativeViewPort { get; set; }

        event EventHandler RelativeViewPortChanged;

        event EventHandler<ItemClickedEvenArgs> ItemClicked;

        event EventHandler<ItemClickedEvenArgs> ItemDoubleClicked;

        void HighlightItem(MapItem item, double milliseconds);

        void BlinkItem(MapItem item, double milliseconds);

        void ResetItem(MapItem item);

        void ResetItems();
    }
}
