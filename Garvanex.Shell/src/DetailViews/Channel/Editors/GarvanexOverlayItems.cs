using System.Linq;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure;
using SD = SharpDX;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    /// <summary>
    /// A zone of the analytics configuration. Points are stored relative to the frame (0..1).
    /// </summary>
    internal class GarvanexPolygon : OverlayPolygon, IUiPropertiesProvider
    {
        private IUiProperties _uiProperties;

        /// <summary>
        /// Key of the zone in the configuration; rules refer to it.
        /// </summary>
        public string Id { get; set; }

        public GarvanexPolygon()
        {
        }

        public GarvanexPolygon(GarvanexPolygon other) : base(other)
        {
            Id = other.Id;
            DefaultTitle = other.DefaultTitle;
            ObjectPresenceTime = other.ObjectPresenceTime;
            ObjectAbsenceTime = other.ObjectAbsenceTime;
            ObjectIntersectionThreshold = other.ObjectIntersectionThreshold;
        }

        public string DefaultTitle { get; set; }

        /// <summary>
        /// Milliseconds an object must stay in the zone to be counted present.
        /// </summary>
        public int ObjectPresenceTime { get; set; } = 1000;

        /// <summary>
        /// Milliseconds an object must be gone to be counted absent.
        /// </summary>
        public int ObjectAbsenceTime { get; set; } = 1000;

        /// <summary>
        /// Percent of the object box that must lie in the zone.
        /// </summary>
        public int ObjectIntersectionThreshold { get; set; } = 50;

        public System.Windows.Point[] RelativePoints
        {
            get => this.GetRelativePoints();
            set => this.SetRelativePoints(value);
        }

        public IUiProperties GetUiProperties() => _uiProperties;

        public void SetUiProperties(IUiProperties properties) => _uiProperties = properties;

        public override object Clone() => new GarvanexPolygon(this);
    }

    /// <summary>
    /// A crossing line of the analytics configuration. Points are relative to the frame.
    /// </summary>
    internal class GarvanexPolyline : OverlayPolyline, IUiPropertiesProvider
    {
        private IUiProperties _uiProperties;

        /// <summary>
        /// Key of the zone in the configuration; rules refer to it.
        /// </summary>
        public string Id { get; set; }

        public GarvanexPolyline()
        {
        }

        public GarvanexPolyline(GarvanexPolyline other) : base(other)
        {
            Id = other.Id;
            DefaultTitle = other.DefaultTitle;
        }

        public string DefaultTitle { get; set; }

        public System.Windows.Point[] RelativePoints
        {
            get => this.GetRelativePoints();
            set => this.SetRelativePoints(value);
        }

        public IUiProperties GetUiProperties() => _uiProperties;

        public void SetUiProperties(IUiProperties properties) => _uiProperties = properties;

        public override object Clone() => new GarvanexPolyline(this);
    }

    /// <summary>
    /// A box over the video that shows the value of a linked counter resource.
    /// </summary>
    internal class GarvanexCounter : OverlayCounter, IUiPropertiesProvider
    {
        private IUiProperties _uiProperties;

        /// <summary>
        /// Id of the stored channel item; 0 for a new one.
        /// </summary>
        public int Id { get; set; }

        public GarvanexCounter()
        {
        }

        public GarvanexCounter(GarvanexCounter other) : base(other)
        {
            Id = other.Id;
            LinkedResourceId = other.LinkedResourceId;
        }

        public int LinkedResourceId { get; set; }

        public SD.Vector2 RelativeLocation
        {
            get => this.GetRelativeLocation();
            set => this.SetRelativeLocation(value);
        }

        public SD.Size2F RelativeSize
        {
            get => this.GetRelativeSize();
            set => this.SetRelativeSize(value);
        }

        public IUiProperties GetUiProperties() => _uiProperties;

        public void SetUiProperties(IUiProperties properties) => _uiProperties = properties;

        public override object Clone() => new GarvanexCounter(this);
    }

    /// <summary>
    /// A shape over the video that shows the value of a linked resource.
    /// </summary>
    internal class GarvanexPortal : OverlayPortal, IUiPropertiesProvider
    {
        private IUiProperties _uiProperties;

        /// <summary>
        /// Id of the stored channel item; 0 for a new one.
        /// </summary>
        public int Id { get; set; }

        public GarvanexPortal()
        {
        }

        public GarvanexPortal(GarvanexPortal other) : base(other)
        {
            Id = other.Id;
            LinkedResourceId = other.LinkedResourceId;
        }

        public int LinkedResourceId { get; set; }

        public ImageType ImageType => ImageType.Counter;

        public System.Windows.Point[] RelativePoints
        {
            get => this.GetRelativePoints();
            set => this.SetRelativePoints(value);
        }

        public SD.Vector2 RelativeLocation => Location.ToRelative(SceneData.Bounds.Size).ToVector2();

        public SD.Size2F RelativeSize => Size.ToRelative(SceneData.Bounds.Size).ToSize2F();

        public IUiProperties GetUiProperties() => _uiProperties;

        public void SetUiProperties(IUiProperties properties) => _uiProperties = properties;

        public override object Clone() => new GarvanexPortal(this);
    }

    /// <summary>
    /// Frame-relative (0..1) views of the geometry of the overlay items.
    /// </summary>
    internal static class GarvanexRelativeGeometry
    {
        public static System.Windows.Point[] GetRelativePoints(this VideoOverlayShapeItem item) =>
            item.Points.Select(x => x.ToRelative(item.SceneData.Bounds.Size)).ToArray();

        public static void SetRelativePoints(this VideoOverlayShapeItem item, System.Windows.Point[] value) =>
            item.Points = value.Select(x => x.ToAbsolute(item.SceneData.Bounds.Size)).ToArray();

        public static SD.Vector2 GetRelativeLocation(this VideoOverlayRectangleItem item) =>
            item.Location.ToRelative(item.SceneData.Bounds.Size).ToVector2();

        public static void SetRelativeLocation(this VideoOverlayRectangleItem item, SD.Vector2 value) =>
            item.Location = value.ToPoint().ToAbsolute(item.SceneData.Bounds.Size);

        public static SD.Size2F GetRelativeSize(this VideoOverlayRectangleItem item) =>
            item.Size.ToRelative(item.SceneData.Bounds.Size).ToSize2F();

        public static void SetRelativeSize(this VideoOverlayRectangleItem item, SD.Size2F value) =>
            item.Size = new System.Windows.Size(value.Width, value.Height).ToAbsolute(item.SceneData.Bounds.Size);
    }

    /// <summary>
    /// A box over the video whose place and size are also given relative to the frame.
    /// </summary>
    internal abstract class GarvanexRelativeRectangle : OverlayRectangle
    {
        protected GarvanexRelativeRectangle()
        {
        }

        protected GarvanexRelativeRectangle(GarvanexRelativeRectangle other) : base(other)
        {
        }

        public SD.Vector2 RelativeLocation
        {
            get => this.GetRelativeLocation();
            set => this.SetRelativeLocation(value);
        }

        public SD.Size2F RelativeSize
        {
            get => this.GetRelativeSize();
            set => this.SetRelativeSize(value);
        }
    }

    /// <summary>
    /// The box in which the lines of a data source (a POS terminal) are shown over the video.
    /// </summary>
    internal class GarvanexPosOutput : GarvanexRelativeRectangle, IUiPropertiesProvider
    {
        private IUiProperties _uiProperties;

        public GarvanexPosOutput()
        {
            IsRemovable = false;
        }

        public GarvanexPosOutput(GarvanexPosOutput other) : base(other)
        {
            LineCount = other.LineCount;
            LineTimeout = other.LineTimeout;
            DataId = other.DataId;
            DataSourceId = other.DataSourceId;
            TextColor = other.TextColor;
        }

        public int LineCount { get; set; }

        public int LineTimeout { get; set; }

        public string DataId { get; set; }

        public int DataSourceId { get; set; }

        public System.Drawing.Color TextColor { get; set; } = System.Drawing.Color.White;

        public IUiProperties GetUiProperties() => _uiProperties;

        public void SetUiProperties(IUiProperties properties) => _uiProperties = properties;

        public override object Clone() => new GarvanexPosOutput(this);
    }

    /// <summary>
    /// The largest object the detector follows, drawn as a box over the video.
    /// </summary>
    internal class GarvanexMaximumObjectSizeRectangle : GarvanexRelativeRectangle
    {
        public GarvanexMaximumObjectSizeRectangle()
        {
        }

        public GarvanexMaximumObjectSizeRectangle(GarvanexMaximumObjectSizeRectangle other) : base(other)
        {
        }

        public override object Clone() => new GarvanexMaximumObjectSizeRectangle(this);
    }
}
