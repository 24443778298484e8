/*
 * Draws each kind of map item in Direct2D, one layer at a time. A scene's view transform maps
 * scene points to client pixels. Icons, grips and text are placed at transformed points but keep a
 * fixed pixel size; sectors, shapes, background images and tiles are transformed point by point
 * and so follow the zoom. MapItemRendererBase holds the shared steps: transform lookup, grip and
 * warn colours, and haloed text. The icon and shape renderers pick what to draw on each layer from
 * the item's Status and its own flags. Brushes, icons, images and text formats all come from
 * MapResources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharpDX;
using SharpDX.Direct2D1;
using Garvanex.D2D.VideoOverlay;
using DirectWriteFactory = SharpDX.DirectWrite.Factory;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Shared drawing of map items. Everything is drawn in client pixels: scene points go through
    /// the frame's view transform, icons and text keep their pixel size at every zoom.
    /// </summary>
    public abstract class MapItemRendererBase
    {
        protected MapItemRendererBase()
        {
        }

        /// <summary>
        /// Subclasses made with the parameterless constructor leave MapRenderer null.
        /// </summary>
        protected MapItemRendererBase(MapRenderer mapRenderer)
        {
            MapRenderer = mapRenderer;
        }

        public MapRenderer MapRenderer { get; private set; }

        protected static Matrix GetTransform(IScene scene)
        {
            var frame = scene as Scene;
            // A scene that is not a Scene gets the identity, so its coordinates are drawn as
            // pixels.
            return frame != null ? frame.ViewTransform : Matrix.Identity;
        }

        protected static bool HasAnyHandle(MapItem item)
        {
            // Grips appear when the item is selected or the mouse is over it.
            return item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver);
        }

        protected static SolidColorBrush GetHandleBrush(MapItem item, MapResources resources)
        {
            // An active item gets the selected-handle brush; all other items get the plain one.
            return item.Status.HasFlag(ItemStatuses.Active) ? resources.HandleSelectedBrush : resources.HandleBrush;
        }

        /// <summary>
        /// A warned item is drawn in the warn colour; a blinking one switches between its colour and
        /// the warn colour twice a second.
        /// </summary>
        protected static Color4? GetWarnColor(MapItem item, MapResources resources, Color4? color)
        {
            // Compared against the local clock on every frame, so the colour changes by itself
            // once an end time passes.
            var now = DateTime.Now;
            // A warning takes precedence over blinking.
            if (item.WarnEndTime.HasValue && item.WarnEndTime.Value > now)
            {
                return resources.WarnColor;
            }
            // While blinking, the warn colour is used in the second half of each wall-clock
            // second. Example: at 700 ms the warn colour is used, at 200 ms the item's own colour.
            if (item.BlinkEndTime.HasValue && item.BlinkEndTime.Value > now && now.Millisecond >= 500)
            {
                return resources.WarnColor;
            }
            // May be null; callers then fall back to a resource colour.
            return color;
        }

        protected static void DrawHandle(RenderTarget renderTarget, Vector2 center, SolidColorBrush brush)
        {
            const float half = 4f;
            // An 8 by 8 pixel square centred on the point, the same size at every zoom.
            var rect = new RectangleF(center.X - half, center.Y - half, 2 * half, 2 * half);
            renderTarget.FillRectangle(rect, brush);
        }

        /// <summary>
        /// Text centred under the position, with a one pixel halo in the outline colour.
        /// </summary>
        protected static void DrawText(string text, RenderTarget renderTarget, MapResources resources, Vector2 position, double textScale, Color4? color, Color4? outlineColor)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // The base size is 12, multiplied by the text scale; a scale of zero or less counts as
            // 1. Example: 1.5 gives 18.
            var format = resources.GetTextFormat((float)(12.0 * (textScale > 0 ? textScale : 1.0)));
            // A 400 by 200 pixel box whose top edge is at the position and which reaches 200
            // pixels to each side of it.
            var rect = new RectangleF(position.X - 200, position.Y, 400, 200);
            var outline = outlineColor.HasValue ? resources.GetBrush(outlineColor.Value) : resources.TextOutlineBrush;
            // The outline is drawn four times, shifted one pixel left, right, up and down, before
            // the text is drawn on top at the unshifted position.
            foreach (var offset in new[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1) })
            {
                var shifted = rect;
                shifted.Offset(offset);
                renderTarget.DrawText(text, format, shifted, outline);
            }
            renderTarget.DrawText(text, format, rect, color.HasValue ? resources.GetBrush(color.Value) : resources.TextBrush);
        }
    }

    /// <summary>
    /// Draws icon items: the icon (a disc when no picture is known), its connection status, the
    /// grip frame and the title.
    /// </summary>
    public abstract class MapIconItemRenderer : MapItemRendererBase, ISceneItemRenderer
    {
        protected MapIconItemRenderer()
        {
        }

        protected MapIconItemRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        public void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            OnRender(renderTarget, (MapResources)resources, scene, (MapIconItem)sceneItem, (MapLayer)layer, GetTransform(scene));
        }

        protected abstract void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform);

        protected static RectangleF GetIconRect(MapIconItem item, Matrix itemTransform)
        {
            // Only the centre goes through the transform. The size is IconSize times IconScale in
            // pixels, so the icon does not grow with zoom; a scale of 2 doubles it.
            var center = itemTransform.Transform(item.Location);
            var size = (float)(MapIconItem.IconSize * item.IconScale);
            return new RectangleF((float)center.X - size / 2, (float)center.Y - size / 2, size, size);
        }

        protected static Color4? GetItemColor(MapIconItem item, MapResources resources)
        {
            return GetWarnColor(item, resources, item.IconColor);
        }

        protected void DrawIcon(BitmapInfo bitmapInfo, RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
        {
            var rect = GetIconRect(item, itemTransform);
            var bitmap = resources.GetIcon(bitmapInfo.Id);
            if (bitmap != null)
            {
                // When a colour is given, it is laid over the whole icon square at 35% opacity
                // after the bitmap is drawn.
                renderTarget.DrawBitmap(bitmap, rect, 1f, BitmapInterpolationMode.Linear);
                if (bitmapInfo.Color.HasValue)
                {
                    var tint = bitmapInfo.Color.Value;
                    tint.Alpha = 0.35f;
                    renderTarget.FillRectangle(rect, resources.GetBrush(tint));
                }
            }
            else
            {
                // With no bitmap for the id, a disc of the same size is drawn in the given colour,
                // or in the resource icon colour.
                var ellipse = new Ellipse(rect.Center, rect.Width / 2, rect.Height / 2);
                renderTarget.FillEllipse(ellipse, resources.GetBrush(bitmapInfo.Color ?? resources.IconColor));
                renderTarget.DrawEllipse(ellipse, resources.GetBrush(item.IconOutlineColor ?? resources.TextOutlineColor), 1.5f);
            }
        }

        /// <summary>
        /// A small green (connected) or red (disconnected) dot at the top right of the icon.
        /// </summary>
        protected void DrawConnectionStatusIcon(RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
        {
            // A null IsConnected means no state is known, and no dot is drawn.
            if (!item.IsConnected.HasValue)
            {
                return;
            }
            var rect = GetIconRect(item, itemTransform);
            var color = item.IsConnected.Value ? new Color4(0.1f, 0.75f, 0.2f, 1f) : new Color4(0.9f, 0.1f, 0.1f, 1f);
            // A dot of radius 4 whose centre is 4 pixels in from the top right corner, so it
            // touches the icon's top and right edges.
            var dot = new Ellipse(new Vector2(rect.Right - 4, rect.Top + 4), 4, 4);
            renderTarget.FillEllipse(dot, resources.GetBrush(color));
            renderTarget.DrawEllipse(dot, resources.TextOutlineBrush, 1f);
        }

        protected void DrawItemHandle(RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
        {
            var rect = GetIconRect(item, itemTransform);
            // The frame sits 3 pixels outside the icon and is drawn 2 pixels thick when the item
            // is selected, 1 pixel when only hovered.
            rect.Inflate(3, 3);
            var brush = GetHandleBrush(item, resources);
            renderTarget.DrawRectangle(rect, brush, item.Status.HasFlag(ItemStatuses.Selected) ? 2f : 1f);
        }

        protected void DrawItemTitle(string text, RenderTarget renderTarget, IScene scene, MapIconItem item, MapResources resources, Matrix itemTransform)
        {
            var rect = GetIconRect(item, itemTransform);
            // The title starts 2 pixels under the icon's bottom edge.
            DrawText(text, renderTarget, resources, new Vector2(rect.Center.X, rect.Bottom + 2), item.TextScale, item.TitleColor, item.TitleOutlineColor);
        }
    }

    /// <summary>
    /// Icon, grips and title of the plain icon items.
    /// </summary>
    public class IconItemRenderer : MapIconItemRenderer
    {
        public IconItemRenderer()
        {
        }

        public IconItemRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform)
        {
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                    // The icon colour goes through the warn check, so warned and blinking items
                    // are tinted too.
                    DrawIcon(new BitmapInfo(sceneItem.GetRenderIconId(), GetItemColor(sceneItem, resources)), renderTarget, scene, sceneItem, resources, itemTransform);
                    DrawConnectionStatusIcon(renderTarget, scene, sceneItem, resources, itemTransform);
                    break;
                case MapLayer.MapLayerType.Handles:
                    if (HasAnyHandle(sceneItem))
                    {
                        DrawItemHandle(renderTarget, scene, sceneItem, resources, itemTransform);
                    }
                    break;
                case MapLayer.MapLayerType.Text:
                    if (sceneItem.IsTitleVisible)
                    {
                        DrawItemTitle(GetTitle(sceneItem), renderTarget, scene, sceneItem, resources, itemTransform);
                    }
                    break;
            }
        }

        /// <summary>
        /// The override point for text drawn under the icon; IndicatorRenderer adds its state line
        /// here.
        /// </summary>
        protected virtual string GetTitle(MapIconItem item)
        {
            return item.Title;
        }
    }

    /// <summary>
    /// This and the next three types draw exactly like IconItemRenderer.
    /// </summary>
    public class DoorRenderer : IconItemRenderer
    {
    }

    public class MapLinkRenderer : IconItemRenderer
    {
    }

    public class UserButtonRenderer : IconItemRenderer
    {
    }

    public class SharedLayoutRenderer : IconItemRenderer
    {
    }

    /// <summary>
    /// Indicators add their state line under the title when it is shown.
    /// </summary>
    public class IndicatorRenderer : IconItemRenderer
    {
        protected override string GetTitle(MapIconItem item)
        {
            var indicator = (Indicator)item;
            // Example: title "Gate" with state "Open" gives two lines, "Gate" and then "Open".
            // With ShowState off, or no state title, only "Gate" is drawn.
            return indicator.ShowState && indicator.StateTitle != null
                ? item.Title + Environment.NewLine + indicator.StateTitle
                : item.Title;
        }
    }

    /// <summary>
    /// Cameras: the view sector on the sectors layer, the icon (turned with the view when
    /// rotatable) and a radius grip.
    /// </summary>
    public class CameraRenderer : IconItemRenderer
    {
        protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform)
        {
            var camera = (Camera)sceneItem;
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Sectors:
                    DrawSector(renderTarget, camera, resources, itemTransform);
                    // Returns so the base renderer is not called on this layer.
                    return;
                case MapLayer.MapLayerType.Items:
                    if (camera.IsIconRotatable)
                    {
                        var center = GetIconRect(camera, itemTransform).Center;
                        using (HelpersD2D.DrawingStateBlock(renderTarget))
                        {
                            // Turns the drawing around the icon centre by the view angle in
                            // radians; a camera facing 90 degrees is turned a quarter turn. The
                            // base drawing, icon and status dot alike, runs inside this rotation.
                            renderTarget.Transform = Matrix3x2.Rotation((float)(camera.Angle * Math.PI / 180), center);
                            base.OnRender(renderTarget, resources, scene, sceneItem, enumLayer, itemTransform);
                        }
                        // Returns so the icon is not drawn a second time, unrotated, by the call
                        // at the end.
                        return;
                    }
                    break;
                case MapLayer.MapLayerType.Handles:
                    // The radius grip is drawn only with a non-zero vector; then the code falls
                    // through to the base call, which adds the frame around the icon.
                    if (HasAnyHandle(camera) && camera.RadiusVector.Length > 0)
                    {
                        var tip = itemTransform.Transform(camera.Location + camera.RadiusVector);
                        DrawHandle(renderTarget, new Vector2((float)tip.X, (float)tip.Y), GetHandleBrush(camera, resources));
                    }
                    break;
            }
            base.OnRender(renderTarget, resources, scene, sceneItem, enumLayer, itemTransform);
        }

        private static void DrawSector(RenderTarget renderTarget, Camera camera, MapResources resources, Matrix itemTransform)
        {
            var radius = camera.RadiusVector.Length;
            if (radius <= 0)
            {
                return;
            }
            var center = itemTransform.Transform(camera.Location);
            // Half the opening; the arc runs from minus half to plus half around the radius
            // vector.
            var half = camera.ViewAngle / 2;
            using (var geometry = new PathGeometry(renderTarget.Factory))
            {
                using (var sink = geometry.Open())
                {
                    var origin = new Vector2((float)center.X, (float)center.Y);
                    sink.BeginFigure(origin, FigureBegin.Filled);
                    const int steps = 16;
                    // Seventeen points, from i = 0 to 16. For a 60-degree view the directions run
                    // from -30 to 30 in steps of 3.75. Each point is transformed on its own, so
                    // the sector scales with zoom while the icon does not.
                    for (var i = 0; i <= steps; i++)
                    {
                        var direction = Helpers.Rotate(camera.RadiusVector, -half + camera.ViewAngle * i / steps);
                        var point = itemTransform.Transform(camera.Location + direction);
                        sink.AddLine(new Vector2((float)point.X, (float)point.Y));
                    }
                    // Closing the figure joins the last arc point back to the camera centre, so
                    // the sector is filled as a wedge.
                    sink.EndFigure(FigureEnd.Closed);
                    sink.Close();
                }
                // Colour order: the warn colour when warned or in the blink phase, then the
                // camera's SectorColor, then the resource default.
                var color = GetWarnColor(camera, resources, camera.SectorColor) ?? resources.SectorColor;
                renderTarget.FillGeometry(geometry, resources.GetBrush(color));
            }
        }
    }

    /// <summary>
    /// Draws shape items: the filled shape, its outline, vertex grips and the title.
    /// </summary>
    public class MapShapeItemRenderer : MapItemRendererBase, ISceneItemRenderer
    {
        public MapShapeItemRenderer()
        {
        }

        public MapShapeItemRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        /// <summary>
        /// Casts once here so the typed overload can be overridden with MapResources and MapLayer.
        /// </summary>
        void ISceneItemRenderer.Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            Render(renderTarget, directWriteFactory, (MapResources)resources, scene, sceneItem, (MapLayer)layer);
        }

        public virtual void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer layer)
        {
            var item = (MapShapeItem)sceneItem;
            switch (layer.LayerType)
            {
                case MapLayer.MapLayerType.Sectors:
                    // Fills are drawn on the sectors layer, which lies under the outlines and
                    // grips drawn on the other layers.
                    DrawShape(renderTarget, scene, item, resources);
                    break;
                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, item, resources);
                    break;
                case MapLayer.MapLayerType.Handles:
                    if (HasAnyHandle(item))
                    {
                        DrawShapeHandles(renderTarget, scene, item, resources);
                    }
                    break;
                case MapLayer.MapLayerType.Text:
                    // A title is drawn only when all three are true: the item allows titles, its
                    // ShowTitle is on and a title is set.
                    if (item.IsTitleVisible && item.ShowTitle && item.Title != null)
                    {
                        // Placed at the centroid, in scene coordinates; DrawItemTitle transforms
                        // it to pixels.
                        DrawItemTitle(item.Title, renderTarget, scene, item, resources, item.Centroid);
                    }
                    break;
            }
        }

        protected void DrawShape(RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources)
        {
            // Open shapes, polylines and lines, get no fill.
            if (item.ShapeType == ShapeType.Polyline || item.ShapeType == ShapeType.Line)
            {
                return;
            }
            using (var geometry = CreateGeometry(renderTarget, scene, item, true))
            {
                if (geometry == null)
                {
                    return;
                }
                var color = GetWarnColor(item, resources, item.Color) ?? resources.SectorColor;
                renderTarget.FillGeometry(geometry, resources.GetBrush(color));
            }
        }

        protected void DrawItem(RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources)
        {
            var closed = item.ShapeType != ShapeType.Polyline && item.ShapeType != ShapeType.Line;
            using (var geometry = CreateGeometry(renderTarget, scene, item, closed))
            {
                if (geometry == null)
                {
                    return;
                }
                // Outlines are 2 pixels wide at every zoom, in the item's outline colour or the
                // handle colour.
                var color = item.OutlineColor ?? resources.HandleBrushColor;
                renderTarget.DrawGeometry(geometry, resources.GetBrush(color), 2f);
            }
        }

        protected void DrawShapeHandles(RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources)
        {
            var transform = GetTransform(scene);
            var brush = GetHandleBrush(item, resources);
            // Null points mean no grips; otherwise there is one grip per vertex.
            foreach (var point in item.Points ?? new Point[0])
            {
                var p = transform.Transform(point);
                DrawHandle(renderTarget, new Vector2((float)p.X, (float)p.Y), brush);
            }
        }

        protected void DrawItemTitle(string text, RenderTarget renderTarget, IScene scene, MapShapeItem item, MapResources resources, Point position)
        {
            var p = GetTransform(scene).Transform(position);
            DrawText(text, renderTarget, resources, new Vector2((float)p.X, (float)p.Y), item.TextScale, item.TitleColor, item.TitleOutlineColor);
        }

        private static PathGeometry CreateGeometry(RenderTarget renderTarget, IScene scene, MapShapeItem item, bool closed)
        {
            var points = item.Points ?? new Point[0];
            // Fewer than two points cannot make a path, so null is returned; every caller checks
            // for it.
            if (points.Length < 2)
            {
                return null;
            }
            var transform = GetTransform(scene);
            // The caller owns the geometry and disposes it in its using block.
            var geometry = new PathGeometry(renderTarget.Factory);
            using (var sink = geometry.Open())
            {
                var client = points.Select(p => transform.Transform(p)).Select(p => new Vector2((float)p.X, (float)p.Y)).ToList();
                // Filled and closed for areas; hollow and open for lines, so the last point is not
                // joined back to the first.
                sink.BeginFigure(client[0], closed ? FigureBegin.Filled : FigureBegin.Hollow);
                foreach (var p in client.Skip(1))
                {
                    sink.AddLine(p);
                }
                sink.EndFigure(closed ? FigureEnd.Closed : FigureEnd.Open);
                sink.Close();
            }
            return geometry;
        }
    }

    /// <summary>
    /// The base map of an image map: its picture, or a white sheet, and corner grips when it is
    /// selected.
    /// </summary>
    public class BackgroundRenderer : MapItemRendererBase, ISceneItemRenderer
    {
        public void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            var background = (Background)sceneItem;
            var mapResources = (MapResources)resources;
            var transform = GetTransform(scene);
            // Only the two corners are transformed, and the pixel rectangle is built between them.
            var topLeft = transform.Transform(background.Rectangle.TopLeft);
            var bottomRight = transform.Transform(background.Rectangle.BottomRight);
            var rect = new RectangleF((float)topLeft.X, (float)topLeft.Y, (float)(bottomRight.X - topLeft.X), (float)(bottomRight.Y - topLeft.Y));
            // On the handles layer only the frame and the four corner grips are drawn; on every
            // other layer the picture is drawn.
            if (((MapLayer)layer).LayerType == MapLayer.MapLayerType.Handles)
            {
                if (HasAnyHandle(background))
                {
                    var brush = GetHandleBrush(background, mapResources);
                    renderTarget.DrawRectangle(rect, brush, 1f);
                    foreach (var corner in new[] { rect.TopLeft, rect.TopRight, rect.BottomLeft, rect.BottomRight })
                    {
                        DrawHandle(renderTarget, corner, brush);
                    }
                }
                return;
            }
            var bitmap = mapResources.GetImage(background.Image, background.Image);
            if (bitmap != null)
            {
                renderTarget.DrawBitmap(bitmap, rect, 1f, BitmapInterpolationMode.Linear);
            }
            else
            {
                // With no image available, a white sheet fills the map area instead.
                renderTarget.FillRectangle(rect, mapResources.GetBrush(new Color4(1f, 1f, 1f, 1f)));
            }
        }
    }

    /// <summary>
    /// Tiles of the slippy map; a tile missing from the tile folder is drawn as a grey square
    /// with its level/column/row.
    /// </summary>
    public class SlippyMapRenderer : MapItemRendererBase, ISceneItemRenderer
    {
        public void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            var map = (SlippyMap)sceneItem;
            var mapResources = (MapResources)resources;
            var transform = GetTransform(scene);
            foreach (var tile in map.Tiles)
            {
                var topLeft = transform.Transform(tile.Bounds.TopLeft);
                var bottomRight = transform.Transform(tile.Bounds.BottomRight);
                var rect = new RectangleF((float)topLeft.X, (float)topLeft.Y, (float)(bottomRight.X - topLeft.X), (float)(bottomRight.Y - topLeft.Y));
                // Looked up by the tile's index together with its data; a null result means the
                // picture is not available.
                var bitmap = mapResources.GetImage(tile.Index, tile.Data);
                if (bitmap != null)
                {
                    renderTarget.DrawBitmap(bitmap, rect, 1f, BitmapInterpolationMode.Linear);
                    continue;
                }
                renderTarget.FillRectangle(rect, mapResources.GetBrush(new Color4(0.9f, 0.9f, 0.9f, 1f)));
                renderTarget.DrawRectangle(rect, mapResources.GetBrush(new Color4(0.7f, 0.7f, 0.7f, 1f)), 1f);
                // Writes the tile index text in the middle of the grey square at the default text
                // scale.
                DrawText(tile.Index.ToString(), renderTarget, mapResources, rect.Center, 1.0, null, null);
            }
        }
    }

    /// <summary>
    /// The tile credit in the bottom right corner of the client area.
    /// </summary>
    public class AttributionRenderer : MapItemRendererBase, ISceneItemRenderer
    {
        public void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            var attribution = (Attribution)sceneItem;
            var mapResources = (MapResources)resources;
            // The bounds are already in client pixels and skip the view transform, so the box
            // stays put when the map pans or zooms.
            var bounds = attribution.ClientBounds;
            var rect = new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
            // A white backing at 70% opacity keeps the credit readable over the tiles.
            renderTarget.FillRectangle(rect, mapResources.GetBrush(new Color4(1f, 1f, 1f, 0.7f)));
            // The text takes the handle colour while the mouse is over it.
            var color = attribution.Status.HasFlag(ItemStatuses.MouseOver) ? mapResources.HandleBrushColor : mapResources.TextColor;
            // Null text is drawn as an empty string.
            renderTarget.DrawText(attribution.Text ?? string.Empty, mapResources.GetTextFormat(11f), rect, mapResources.GetBrush(color));
        }
    }
}
