/*
 * Draws the video overlay with Direct2D. The factory hands out the renderer, a controller over the
 * UI event source, and the brushes and text format the renderer draws with. For each layer the
 * renderer walks the scene's overlay items. The Shapes layer draws in frame coordinates under the
 * scene's transform. The Handles and Text layers reset the transform and map points to client
 * pixels themselves, so handles and titles keep a fixed pixel size at any zoom. Resources are
 * created against a render target in Initialize, and calling it again releases the previous set
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using DirectWriteFactory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// Builds the overlay editor's renderer, controller and brushes for a BetterWfHost.
    /// </summary>
    public class VideoOverlayFactory : IFactory
    {
        public ISceneRenderer CreateRenderer()
        {
            return new VideoOverlayRenderer();
        }

        public IController CreateController(IUiEventSource ui)
        {
            return new VideoOverlayController(ui);
        }

        public ISceneResources CreateResources()
        {
            return new VideoOverlayResources();
        }
    }

    public class VideoOverlayResources : ISceneResources
    {
        public DirectWriteFactory DirectWriteFactory { get; private set; }

        /// <summary>
        /// Recoloured before each use with the item's own colour.
        /// </summary>
        public SolidColorBrush ItemBrush { get; private set; }

        public SolidColorBrush HandleBrush { get; private set; }

        public SolidColorBrush TextBrush { get; private set; }

        public TextFormat TextFormat { get; private set; }

        public void Initialize(RenderTarget renderTarget, DirectWriteFactory directWriteFactory)
        {
            // Releasing first lets Initialize be called again for a new render target without
            // leaving the brushes made for the old one undisposed.
            Dispose();
            DirectWriteFactory = directWriteFactory;
            ItemBrush = new SolidColorBrush(renderTarget, Color.White);
            HandleBrush = new SolidColorBrush(renderTarget, Color.Yellow);
            TextBrush = new SolidColorBrush(renderTarget, Color.White);
            TextFormat = new TextFormat(directWriteFactory, "Segoe UI", 12f);
        }

        public void Dispose()
        {
            ItemBrush?.Dispose();
            HandleBrush?.Dispose();
            TextBrush?.Dispose();
            TextFormat?.Dispose();
            // Cleared so that a second Dispose, or the one at the start of Initialize, finds
            // nothing left to release.
            ItemBrush = HandleBrush = TextBrush = null;
            TextFormat = null;
        }
    }

    /// <summary>
    /// Draws the overlay over the video already on the target: shapes in frame coordinates,
    /// then vertex handles of the selected item and titles in client pixels.
    /// </summary>
    public class VideoOverlayRenderer : SceneRenderer<VideoOverlayResources, Scene, VideoOverlayLayer>
    {
        /// <summary>
        /// Side length of a vertex handle in client pixels.
        /// </summary>
        private const float HandleSize = 7f;

        public VideoOverlayRenderer()
            : base(EnumLayer<VideoOverlayLayer.VideoOverlayLayerType, VideoOverlayLayer>.CreateLayers())
        {
        }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            // No per-item renderer is returned; this scene's items are drawn in OnLayerRendering.
            return null;
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<VideoOverlayResources, Scene, VideoOverlayLayer> e)
        {
            // Only overlay scene items that report they draw on the current layer are visited; all
            // other scene items are skipped.
            foreach (var sceneItem in e.Scene.Items.OfType<VideoOverlaySceneItem>().Where(x => x.IsDrawableOnLayer(e.Layer)))
            {
                switch (e.Layer.LayerType)
                {
                    case VideoOverlayLayer.VideoOverlayLayerType.Shapes:
                        e.RenderTarget.Transform = e.Scene.Transform;
                        DrawShape(e.RenderTarget, e.Resources, e.Scene, sceneItem.Item);
                        break;
                    case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                        // The identity transform keeps handles HandleSize pixels wide on screen;
                        // each vertex is instead mapped through the view transform by hand.
                        e.RenderTarget.Transform = Matrix3x2.Identity;
                        foreach (var vertex in sceneItem.Item.GetVertices())
                        {
                            var point = ToClient(e.Scene, vertex);
                            e.RenderTarget.FillRectangle(new RectangleF(point.X - HandleSize / 2, point.Y - HandleSize / 2, HandleSize, HandleSize), e.Resources.HandleBrush);
                        }
                        break;
                    case VideoOverlayLayer.VideoOverlayLayerType.Text:
                        e.RenderTarget.Transform = Matrix3x2.Identity;
                        var bounds = sceneItem.Item.GetBounds();
                        if (!bounds.IsEmpty)
                        {
                            var origin = ToClient(e.Scene, bounds.TopLeft);
                            // The title box is 16 pixels tall and 400 wide, placed 2 pixels right
                            // of the item's top-left corner and just above it. Items with empty
                            // bounds get no title.
                            e.RenderTarget.DrawText(sceneItem.Item.Title, e.Resources.TextFormat, new RectangleF(origin.X + 2, origin.Y - 16, 400, 16), e.Resources.TextBrush);
                        }
                        break;
                }
            }
            // Leaves the target untransformed for whatever draws after this layer.
            e.RenderTarget.Transform = Matrix3x2.Identity;
        }

        private static Vector2 ToClient(Scene scene, System.Windows.Point point)
        {
            var client = scene.ViewTransform.Transform(point);
            return new Vector2((float)client.X, (float)client.Y);
        }

        private static void DrawShape(RenderTarget target, VideoOverlayResources resources, Scene scene, VideoOverlayItem item)
        {
            var brush = resources.ItemBrush;
            // A stroke in frame units that comes out as 2 client pixels: at scale 0.5 it is 4
            // frame units, which the transform then halves.
            var stroke = (float)(2 / scene.ScaleVector.X);
            // Cases are tested in order, so a type that matches an earlier case never reaches a
            // later one.
            switch (item)
            {
                case Roi roi:
                    // The frame outside the regions is covered: the frame and the regions are
                    // filled together with the alternate rule.
                    using (var group = CreateGroup(target, new[] { ToVectors(scene.Bounds) }.Concat(roi.Regions.Select(r => r.Points.Select(ToVector).ToArray()))))
                    {
                        // Under the alternate rule, a point inside one region lies in two figures
                        // and stays clear, while a point in the frame alone lies in one figure and
                        // is tinted.
                        brush.Color = roi.OverlayColor;
                        target.FillGeometry(group, brush);
                    }
                    break;
                case OverlayPolyline polyline:
                    brush.Color = polyline.Color;
                    DrawLines(target, brush, polyline.Points.Select(ToVector).ToArray(), false, stroke);
                    break;
                case VideoOverlayShapeItem shape:
                    var points = shape.Points.Select(ToVector).ToArray();
                    // Only polygons and portals have a fill colour; other shape items are outlined
                    // only.
                    var fill = shape is OverlayPolygon polygon ? (Color4?)polygon.BackColor : shape is OverlayPortal portal ? portal.BackColor : (Color4?)null;
                    // Fewer than three points cannot enclose an area, so the fill is skipped.
                    if (fill.HasValue && points.Length > 2)
                    {
                        using (var group = CreateGroup(target, new[] { points }))
                        {
                            brush.Color = fill.Value;
                            target.FillGeometry(group, brush);
                        }
                    }
                    // The outline uses the fill colour made opaque, or opaque green for shapes
                    // without a fill.
                    brush.Color = fill.HasValue ? new Color4(fill.Value.Red, fill.Value.Green, fill.Value.Blue, 1f) : new Color4(0f, 1f, 0f, 1f);
                    // The outline is closed back to the first point, except for polyline and line
                    // shapes.
                    DrawLines(target, brush, points, shape.ShapeType != ShapeType.Polyline && shape.ShapeType != ShapeType.Line, stroke);
                    break;
                case VideoOverlayRectangleItem rectangle:
                    // Counters use their fore colour and plain rectangles their colour; any other
                    // rectangle item is drawn opaque white.
                    brush.Color = rectangle is OverlayCounter counter ? (Color4)counter.ForeColor : rectangle is OverlayRectangle plain ? plain.Color : new Color4(1f, 1f, 1f, 1f);
                    target.DrawRectangle(rectangle.Rectangle.ToRectangleF(), brush, stroke);
                    break;
            }
        }

        private static void DrawLines(RenderTarget target, Brush brush, Vector2[] points, bool closed, float stroke)
        {
            // Draws each consecutive pair of points; an array of fewer than two points draws
            // nothing.
            for (var i = 0; i + 1 < points.Length; i++)
            {
                target.DrawLine(points[i], points[i + 1], brush, stroke);
            }
            // The closing segment needs at least three points, so a two-point line is not drawn
            // twice.
            if (closed && points.Length > 2)
            {
                target.DrawLine(points[points.Length - 1], points[0], brush, stroke);
            }
        }

        private static GeometryGroup CreateGroup(RenderTarget target, IEnumerable<Vector2[]> figures)
        {
            var geometries = new List<Geometry>();
            // Figures of fewer than three points are dropped, so the group may end up empty.
            foreach (var figure in figures.Where(x => x.Length > 2))
            {
                var path = new PathGeometry(target.Factory);
                using (var sink = path.Open())
                {
                    sink.BeginFigure(figure[0], FigureBegin.Filled);
                    sink.AddLines(figure.Skip(1).Select(x => (SharpDX.Mathematics.Interop.RawVector2)x).ToArray());
                    sink.EndFigure(FigureEnd.Closed);
                    sink.Close();
                }
                geometries.Add(path);
            }
            // The alternate fill mode is what lets figures that overlap cut holes in each other.
            // The caller owns the returned group and disposes it.
            var group = new GeometryGroup(target.Factory, FillMode.Alternate, geometries.ToArray());
            foreach (var geometry in geometries)
            {
                // The local path wrappers are released once the group is built, and the group
                // keeps its own references to the geometries.
                geometry.Dispose();
            }
            return group;
        }

        private static Vector2 ToVector(System.Windows.Point point)
        {
            return new Vector2((float)point.X, (float)point.Y);
        }

        private static Vector2[] ToVectors(System.Windows.Rect rect)
        {
            // The corners are listed in drawing order, so the frame becomes a closed four-point
            // figure.
            return new[] { ToVector(rect.TopLeft), ToVector(rect.TopRight), ToVector(rect.BottomRight), ToVector(rect.BottomLeft) };
        }
    }
}
