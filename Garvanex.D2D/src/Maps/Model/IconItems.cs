/*
 * Defines map icon items and how their layout is saved as XML. MapIconItemUiData, and CameraUiData
 * which extends it, are the records written and read by XmlSerializer. Camera adds a view sector
 * set by a radius vector, which the user drags through its grip. The other icon types only choose
 * a default icon. Every type returns a copy of its own concrete type from Clone and Compute, so
 * the renderer draws a snapshot instead of the live item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Ui;
using Garvanex.Controls;
using SharpDX;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// XML record of an icon item's layout.
    /// </summary>
    [Serializable]
    [XmlRoot("CsMapIconItemUiData")]
    public class MapIconItemUiData
    {
        public PointF RelativeLocation;
        public string IconId;
        public string IconColor;
        public string TitleColor;
        public double IconScale;
        public double TextScale;
        public string IconOutlineColor;
        public string TitleOutlineColor;

        /// <summary>
        /// XmlSerializer calls ShouldSerialize methods by reflection, so a null string is left out
        /// of the XML instead of being written as an empty element.
        /// </summary>
        [UsedImplicitly]
        public bool ShouldSerializeIconId() => IconId != null;

        [UsedImplicitly]
        public bool ShouldSerializeIconColor() => IconColor != null;

        [UsedImplicitly]
        public bool ShouldSerializeTitleColor() => TitleColor != null;

        [UsedImplicitly]
        public bool ShouldSerializeIconOutlineColor() => IconOutlineColor != null;

        [UsedImplicitly]
        public bool ShouldSerializeTitleOutlineColor() => TitleOutlineColor != null;
    }

    /// <summary>
    /// Property-grid view of an icon item; Location is read-only.
    /// </summary>
    public class MapIconItemUiProperties : UiProperties<MapIconItem>
    {
        public MapIconItemUiProperties(MapIconItem owner)
            : base(owner)
        {
        }

        [Category("Appearance")]
        [DisplayName("Location")]
        public UiPointF Location => new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y);
    }

    /// <summary>
    /// A camera icon with its view sector: RadiusVector points from the camera along its view
    /// direction (angle 0 is up, clockwise) and its length is the sector radius.
    /// </summary>
    public class Camera : MapIconItem, ISceneItem
    {
        /// <summary>
        /// The length of _radiusVector, kept in step by the RadiusVector setter and by SetUiData.
        /// </summary>
        protected double _radius;
        private Vector _radiusVector;

        public Camera()
        {
            DefaultIconId = ImageHelpers.GetId(ImageType.Channel_32x32);
            // The sector opens 60 degrees in total, half on each side of the view direction.
            ViewAngle = 60;
            IsSectorVisible = true;
        }

        public Camera(Camera other)
            : base(other)
        {
            // Copies the fields directly, so a copy keeps the vector exactly as it was, without
            // going through CheckRadiusVector.
            _radius = other._radius;
            _radiusVector = other._radiusVector;
            ViewAngle = other.ViewAngle;
            IsIconRotatable = other.IsIconRotatable;
            IsSectorVisible = other.IsSectorVisible;
            SectorColor = other.SectorColor;
            UseIndicatorColor = other.UseIndicatorColor;
            IsLocationTrackable = other.IsLocationTrackable;
            LinkedResourceId = other.LinkedResourceId;
        }

        public int LinkedResourceId { get; set; }

        public double ViewAngle { get; set; }

        public bool IsIconRotatable { get; set; }

        public bool IsSectorVisible { get; set; }

        public Color4? SectorColor { get; set; }

        public bool UseIndicatorColor { get; set; }

        public bool IsLocationTrackable { get; set; }

        /// <summary>
        /// Subclasses may limit the vector (for example its length) before it is stored.
        /// </summary>
        public Vector RadiusVector
        {
            get { return _radiusVector; }
            set
            {
                // CheckRadiusVector may shorten the vector through ref before it and its length
                // are stored.
                CheckRadiusVector(ref value);
                _radiusVector = value;
                _radius = value.Length;
            }
        }

        /// <summary>
        /// View direction in degrees, 0 is up, clockwise.
        /// </summary>
        public double Angle
        {
            get
            {
                // A zero vector has no direction, so the angle is reported as 0.
                if (_radiusVector.Length.Equals(0))
                {
                    return 0;
                }
                // Y is negated because screen Y grows downward. Example: (0,-5) points up and
                // gives 0; (1,0) gives 90; (0,5) gives 180; (-1,0) gives -90, which is turned into
                // 270.
                var angle = Math.Atan2(_radiusVector.X, -_radiusVector.Y) * 180 / Math.PI;
                return angle < 0 ? angle + 360 : angle;
            }
        }

        protected virtual void CheckRadiusVector(ref Vector vector)
        {
            // Without scene data there is nothing to measure against, so any length is accepted.
            if (SceneData == null)
            {
                return;
            }
            // Example: with bounds of 800 by 600, a vector 1000 long is scaled to length 800 and
            // keeps its direction; one 500 long stays as it is.
            var max = Math.Max(SceneData.Bounds.Width, SceneData.Bounds.Height);
            if (vector.Length > max)
            {
                vector.Normalize();
                vector *= max;
            }
        }

        /// <summary>
        /// The sector layer is drawn only while IsSectorVisible is set. Layer types not listed here
        /// are not drawn.
        /// </summary>
        public bool IsDrawableOnLayer(ILayer layer)
        {
            switch (((MapLayer)layer).LayerType)
            {
                case MapLayer.MapLayerType.Sectors:
                    return IsSectorVisible;
                case MapLayer.MapLayerType.Items:
                case MapLayer.MapLayerType.Handles:
                case MapLayer.MapLayerType.Text:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The grip sits at the end of the radius; a camera without a sector has none, so a press
        /// on it grabs the camera itself.
        /// </summary>
        public override HandleType GetHandleTypeByPoint(MapData data, Point point)
        {
            if (_radiusVector.Length.Equals(0))
            {
                return HandleType.None;
            }
            // The grip is at Location plus the vector, the point the renderer draws it at.
            return IsNear(data, Location + _radiusVector, point) ? HandleType.Radius : HandleType.None;
        }

        public override void SetHandleLoction(MapData data, HandleType handleType, Point point)
        {
            if (handleType != HandleType.Radius)
            {
                base.SetHandleLoction(data, handleType, point);
                return;
            }
            // Setting through the property runs the length check, so the grip cannot pull the
            // radius past the scene size.
            RadiusVector = point - Location;
        }

        public override object Clone()
        {
            return new Camera(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            // Returns a copy and ignores sceneData and renderTime.
            return new Camera(this);
        }

        /// <summary>
        /// The radius is stored relative to the map width, so it scales with the map.
        /// </summary>
        protected new string GetUiData(MapData scene)
        {
            var data = FillUiData(new CameraUiData(), scene);
            // Both components are divided by the map width, so the vector keeps its direction when
            // the map is scaled. Example: width 1000 and vector (100,-200) give (0.1,-0.2).
            data.RelativeRadiusVector = new PointF((float)(_radiusVector.X / scene.Size.Width), (float)(_radiusVector.Y / scene.Size.Width));
            data.ViewAngle = ViewAngle;
            data.IsIconRotatable = IsIconRotatable;
            data.IsSectorVisible = IsSectorVisible;
            // A null colour stays null and is left out of the XML by ShouldSerializeSectorColor.
            data.SectorColor = SectorColor?.ToHtmlColor();
            data.UseIndicatorColor = UseIndicatorColor;
            return data.SerializeXml();
        }

        protected new bool SetUiData(MapData scene, string xml)
        {
            CameraUiData inst;
            // Invalid XML leaves the camera unchanged and reports false.
            if (!xml.TryDeserializeXml(out inst))
            {
                return false;
            }
            ApplyUiData(inst, scene);
            // Multiplies back by the current map width and writes the field directly, so the
            // restored vector does not go through CheckRadiusVector.
            _radiusVector = new Vector(inst.RelativeRadiusVector.X * scene.Size.Width, inst.RelativeRadiusVector.Y * scene.Size.Width);
            _radius = _radiusVector.Length;
            // A missing ViewAngle element reads as 0, which falls back to the 60-degree default.
            ViewAngle = !Equals(inst.ViewAngle, 0.0) ? inst.ViewAngle : 60;
            IsIconRotatable = inst.IsIconRotatable;
            IsSectorVisible = inst.IsSectorVisible;
            SectorColor = inst.SectorColor.ToColor();
            UseIndicatorColor = inst.UseIndicatorColor;
            return true;
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new MapIconItemUiProperties(this);
        }
    }

    [Serializable]
    [XmlRoot("CsCameraUiData")]
    public class CameraUiData : MapIconItemUiData
    {
        public PointF RelativeRadiusVector;
        public double ViewAngle;
        public bool IsIconRotatable;
        /// <summary>
        /// The initializer makes a record without an IsSectorVisible element read back as visible.
        /// </summary>
        public bool IsSectorVisible = true;
        public string SectorColor;
        public bool UseIndicatorColor;

        [UsedImplicitly]
        public bool ShouldSerializeSectorColor() => SectorColor != null;
    }

    /// <summary>
    /// Icon items drawn on the item, handle and text layers.
    /// </summary>
    public abstract class SimpleIconItem : MapIconItem, ISceneItem
    {
        /// <summary>
        /// Each subclass only passes the icon used when no other icon is set.
        /// </summary>
        protected SimpleIconItem(ImageType defaultIcon)
        {
            DefaultIconId = ImageHelpers.GetId(defaultIcon);
        }

        protected SimpleIconItem(SimpleIconItem other)
            : base(other)
        {
        }

        /// <summary>
        /// Unlike Camera, these items are never drawn on the sectors layer.
        /// </summary>
        public bool IsDrawableOnLayer(ILayer layer)
        {
            switch (((MapLayer)layer).LayerType)
            {
                case MapLayer.MapLayerType.Items:
                case MapLayer.MapLayerType.Handles:
                case MapLayer.MapLayerType.Text:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// This type and the ones below differ only in their default icon. Clone and Compute return
    /// their own concrete type, so a copy is still drawn by the renderer for that type.
    /// </summary>
    public class Door : SimpleIconItem
    {
        public Door() : base(ImageType.Device) { }

        public Door(Door other) : base(other) { }

        public override object Clone() => new Door(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new Door(this);
    }

    public class MapLink : SimpleIconItem
    {
        public MapLink() : base(ImageType.Map) { }

        public MapLink(MapLink other) : base(other) { }

        public override object Clone() => new MapLink(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new MapLink(this);
    }

    public class UserButton : SimpleIconItem
    {
        public UserButton() : base(ImageType.Command) { }

        public UserButton(UserButton other) : base(other) { }

        public override object Clone() => new UserButton(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new UserButton(this);
    }

    public class SharedLayout : SimpleIconItem
    {
        public SharedLayout() : base(ImageType.Video_Grid_32x32) { }

        public SharedLayout(SharedLayout other) : base(other) { }

        public override object Clone() => new SharedLayout(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new SharedLayout(this);
    }

    /// <summary>
    /// An indicator icon with an optional state line under its title.
    /// </summary>
    public class Indicator : SimpleIconItem
    {
        public Indicator() : base(ImageType.Marker_32x32)
        {
            // A new indicator shows its state line by default.
            ShowState = true;
        }

        public Indicator(Indicator other) : base(other)
        {
            // The copy keeps the state fields, so the snapshot drawn by IndicatorRenderer shows
            // the same state line.
            ShowState = other.ShowState;
            StateTitle = other.StateTitle;
        }

        public bool ShowState { get; set; }

        public string StateTitle { get; set; }

        public override object Clone() => new Indicator(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new Indicator(this);
    }

    public class Webpage : SimpleIconItem
    {
        public Webpage() : base(ImageType.Web_Page_32x32) { }

        public Webpage(Webpage other) : base(other) { }

        public override object Clone() => new Webpage(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new Webpage(this);
    }

    public class DataChannel : SimpleIconItem
    {
        public DataChannel() : base(ImageType.Input_32x32) { }

        public DataChannel(DataChannel other) : base(other) { }

        public override object Clone() => new DataChannel(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new DataChannel(this);
    }

    public class Zone : SimpleIconItem
    {
        public Zone() : base(ImageType.Zone) { }

        public Zone(Zone other) : base(other) { }

        public override object Clone() => new Zone(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new Zone(this);
    }

    public class ControlPanel : SimpleIconItem
    {
        public ControlPanel() : base(ImageType.DeviceControl) { }

        public ControlPanel(ControlPanel other) : base(other) { }

        public override object Clone() => new ControlPanel(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new ControlPanel(this);
    }

    /// <summary>
    /// Uses the default device icon and is drawn like every other simple icon item.
    /// </summary>
    public class AccessControlMapIconItem : SimpleIconItem
    {
        public AccessControlMapIconItem() : base(ImageType.DeviceIconDefault) { }

        public AccessControlMapIconItem(AccessControlMapIconItem other) : base(other) { }

        public override object Clone() => new AccessControlMapIconItem(this);

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime) => new AccessControlMapIconItem(this);
    }
}
