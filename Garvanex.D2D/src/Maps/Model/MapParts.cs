using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Garvanex.D2D.BruTile;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// The picture under an image map, placed and sized in scene coordinates; its corners are
    /// grips for resizing once it is selected.
    /// </summary>
    public class Background : MapItem, ISceneItem
    {
        public Background()
        {
        }

        public Background(Background other)
            : base(other)
        {
            Size = other.Size;
            Image = other.Image;
        }

        public Size Size { get; set; }

        /// <summary>
        /// Encoded picture (PNG, JPEG ...); null draws only the map area.
        /// </summary>
        public byte[] Image { get; set; }

        public Rect Rectangle => new Rect(Location, Size);

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((MapLayer)layer).LayerType;
            return type == MapLayer.MapLayerType.SlippyMap || type == MapLayer.MapLayerType.Handles;
        }

        public override Rect GetPlacementBounds(MapData data)
        {
            return Rectangle;
        }

        public override HandleType GetHandleTypeByPoint(MapData data, Point point)
        {
            var rect = Rectangle;
            if (IsNear(data, rect.TopLeft, point)) return HandleType.TopLeft;
            if (IsNear(data, rect.TopRight, point)) return HandleType.TopRight;
            if (IsNear(data, rect.BottomLeft, point)) return HandleType.BottomLeft;
            if (IsNear(data, rect.BottomRight, point)) return HandleType.BottomRight;
            return HandleType.None;
        }

        /// <summary>
        /// Drags a corner; the opposite corner stays where it is.
        /// </summary>
        public override void SetHandleLoction(MapData data, HandleType handleType, Point point)
        {
            var rect = Rectangle;
            Point fixedCorner;
            switch (handleType)
            {
                case HandleType.TopLeft:
                    fixedCorner = rect.BottomRight;
                    break;
                case HandleType.TopRight:
                    fixedCorner = rect.BottomLeft;
                    break;
                case HandleType.BottomLeft:
                    fixedCorner = rect.TopRight;
                    break;
                case HandleType.BottomRight:
                    fixedCorner = rect.TopLeft;
                    break;
                default:
                    base.SetHandleLoction(data, handleType, point);
                    return;
            }
            var result = new Rect(fixedCorner, point);
            Location = result.Location;
            Size = result.Size;
        }

        public override object Clone()
        {
            return new Background(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new Background(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new MapIconItemUiPropertiesBase<Background>(this);
        }
    }

    /// <summary>
    /// The tile source credit drawn at the bottom right corner of the client area; it is hit in
    /// client pixels and opens its link when clicked.
    /// </summary>
    public class Attribution : MapItem, ISceneItem
    {
        public const double Height = 18;

        public Attribution()
        {
            Text = OsmData.AttributionText;
            Url = OsmData.AttributionUrl;
        }

        public Attribution(Attribution other)
            : base(other)
        {
            Text = other.Text;
            Url = other.Url;
        }

        public string Text { get; set; }

        public string Url { get; set; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            return ((MapLayer)layer).LayerType == MapLayer.MapLayerType.Attribution;
        }

        /// <summary>
        /// The text box in client pixels, about 7 pixels per character.
        /// </summary>
        public Rect GetClientBounds(MapData data)
        {
            var width = (Text ?? string.Empty).Length * 7 + 10;
            return new Rect(data.ClientSize.Width - width, data.ClientSize.Height - Height, width, Height);
        }

        public override bool HitTest(MapData data, Point point)
        {
            return false;
        }

        public override bool HitTestClient(MapData data, Point clientPoint)
        {
            return GetClientBounds(data).Contains(clientPoint);
        }

        public override object Clone()
        {
            return new Attribution(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new Attribution(this) { ClientBounds = GetClientBounds((MapData)sceneData) };
        }

        /// <summary>
        /// Where the frame copy is drawn, in client pixels.
        /// </summary>
        public Rect ClientBounds { get; private set; }

        protected override IUiProperties CreateUiProperties()
        {
            return new MapIconItemUiPropertiesBase<Attribution>(this);
        }
    }

    /// <summary>
    /// The tiled base map of a geo map. Its frame copy carries the tiles that cover the view at
    /// the tile level nearest to the current scale.
    /// </summary>
    public class SlippyMap : RectangleMapItem, ISceneItem
    {
        public SlippyMap()
        {
            Tiles = new TileImage[0];
        }

        public SlippyMap(SlippyMap other)
            : base(other)
        {
            Tiles = other.Tiles;
        }

        /// <summary>
        /// Tiles of a computed frame, in scene coordinates.
        /// </summary>
        public IList<TileImage> Tiles { get; private set; }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            return ((MapLayer)layer).LayerType == MapLayer.MapLayerType.SlippyMap;
        }

        public override object Clone()
        {
            return new SlippyMap(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new SlippyMap(this) { Tiles = OsmData.GetTileImages(sceneData) };
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new MapIconItemUiPropertiesBase<SlippyMap>(this);
        }
    }

    /// <summary>
    /// A map item that covers a rectangle of the scene.
    /// </summary>
    public abstract class RectangleMapItem : MapItem
    {
        protected RectangleMapItem()
        {
        }

        protected RectangleMapItem(RectangleMapItem other)
            : base(other)
        {
            Rectangle = other.Rectangle;
        }

        public Rect Rectangle
        {
            get { return new Rect(Location, _size); }
            set
            {
                Location = value.Location;
                _size = value.Size;
            }
        }

        private Size _size;

        public override Rect GetPlacementBounds(MapData data)
        {
            return Rectangle;
        }
    }

    /// <summary>
    /// Property-grid view of items that only show their location.
    /// </summary>
    public class MapIconItemUiPropertiesBase<T> : Infrastructure.Ui.UiProperties<T>
        where T : MapItem
    {
        public MapIconItemUiPropertiesBase(T owner)
            : base(owner)
        {
        }

        [System.ComponentModel.DisplayName("Location")]
        public Infrastructure.Ui.UiPointF Location => new Infrastructure.Ui.UiPointF((float)Owner.Location.X, (float)Owner.Location.Y);
    }
}
