/*
 * Supplies the three parts a host needs for the layout template editor (the controller, the
 * renderer and its Direct2D resources) and draws the template. The resources object makes the
 * brushes and the centred text format for a given render target. The renderer clears the target,
 * then calls its own Render for every item on each layer: framed tiles on the viewports layer, the
 * drag rectangle on the selection layer and the viewport numbers on the text layer. What gets
 * drawn and how depends only on the items' Status and Number, which the controller writes.
 */
using System;
using System.Globalization;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using DirectWriteFactory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.LayoutTemplate.Rendering.DirectWrite
{
    /// <summary>
    /// Builds the layout template editor for a BetterWfHost.
    /// </summary>
    public class LayoutTemplateFactory : IFactory
    {
        public ISceneRenderer CreateRenderer()
        {
            return new LayoutTemplateRenderer();
        }

        /// <summary>
        /// The controller handles the mouse and resize events of the given source itself.
        /// </summary>
        public IController CreateController(IUiEventSource ui)
        {
            return new LayoutTemplateController(ui);
        }

        public ISceneResources CreateResources()
        {
            return new LayoutTemplateResources();
        }
    }

    public class LayoutTemplateResources : ISceneResources
    {
        public DirectWriteFactory DirectWriteFactory { get; private set; }

        public SolidColorBrush ViewportBrush { get; private set; }

        public SolidColorBrush SelectedBrush { get; private set; }

        public SolidColorBrush LineBrush { get; private set; }

        public SolidColorBrush TextBrush { get; private set; }

        public TextFormat TextFormat { get; private set; }

        /// <summary>
        /// Disposes any earlier brushes first, so calling this again for a new render target does
        /// not leak them. The brushes belong to the render target they are made for.
        /// </summary>
        public void Initialize(RenderTarget renderTarget, DirectWriteFactory directWriteFactory)
        {
            Dispose();
            // The DirectWrite factory is only stored here; Dispose leaves it alone.
            DirectWriteFactory = directWriteFactory;
            ViewportBrush = new SolidColorBrush(renderTarget, new Color4(0.35f, 0.35f, 0.38f, 1f));
            // Semi-transparent, so the grid lines under the selection rectangle stay visible.
            SelectedBrush = new SolidColorBrush(renderTarget, new Color4(0.5f, 0f, 1f, 0.45f));
            LineBrush = new SolidColorBrush(renderTarget, new Color4(0.85f, 0.85f, 0.85f, 1f));
            TextBrush = new SolidColorBrush(renderTarget, new Color4(1f, 1f, 1f, 1f));
            // Centred both ways, so a number drawn into a tile's rectangle sits in its middle.
            TextFormat = new TextFormat(directWriteFactory, "Segoe UI", 14f)
            {
                TextAlignment = TextAlignment.Center,
                ParagraphAlignment = ParagraphAlignment.Center
            };
        }

        public void Dispose()
        {
            ViewportBrush?.Dispose();
            SelectedBrush?.Dispose();
            LineBrush?.Dispose();
            TextBrush?.Dispose();
            TextFormat?.Dispose();
            // Clearing the properties makes a second Dispose, or the Dispose at the start of
            // Initialize, a no-op.
            ViewportBrush = SelectedBrush = LineBrush = TextBrush = null;
            TextFormat = null;
        }
    }

    /// <summary>
    /// Draws the viewports as framed tiles with their numbers and the drag selection on top.
    /// </summary>
    public class LayoutTemplateRenderer : SceneRenderer<LayoutTemplateResources, Scene, LayoutTemplateLayer>, ISceneItemRenderer
    {
        /// <summary>
        /// One layer per value of the layer type enum; the base class draws the items layer by
        /// layer.
        /// </summary>
        public LayoutTemplateRenderer()
            : base(EnumLayer<LayoutTemplateLayer.LayoutTemplateLayerType, LayoutTemplateLayer>.CreateLayers())
        {
        }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            // This renderer draws every item itself and branches on the layer.
            return this;
        }

        protected override void OnClearing(RenderingEventArgs<LayoutTemplateResources, Scene> e)
        {
            // Resets any transform left over from the previous frame, so the clear and the item
            // rectangles use plain client pixels.
            e.RenderTarget.Transform = Matrix3x2.Identity;
            e.RenderTarget.Clear(new Color4(0.15f, 0.15f, 0.15f, 1f));
        }

        public void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            var res = (LayoutTemplateResources)resources;
            // Every item in this scene must be a RectangleItem; the X, Y, Width and Height of that
            // item are already in pixels.
            var item = (RectangleItem)sceneItem;
            var rect = new RectangleF((float)item.X, (float)item.Y, (float)item.Width, (float)item.Height);
            switch (((LayoutTemplateLayer)layer).LayerType)
            {
                case LayoutTemplateLayer.LayoutTemplateLayerType.Viewports:
                    var inner = rect;
                    // Shrinks the tile by one pixel on each side, so neighbouring viewports show a
                    // two-pixel gap between their frames.
                    inner.Inflate(-1, -1);
                    renderTarget.FillRectangle(inner, item.Status.HasFlag(ItemStatuses.Selected) ? res.SelectedBrush : res.ViewportBrush);
                    renderTarget.DrawRectangle(inner, res.LineBrush, 1f);
                    break;
                case LayoutTemplateLayer.LayoutTemplateLayerType.Selection:
                    renderTarget.FillRectangle(rect, res.SelectedBrush);
                    break;
                case LayoutTemplateLayer.LayoutTemplateLayerType.Text:
                    // The selection rectangle is not a Viewport, so it gets no number. A viewport
                    // with a Number of 0 or less also stays blank.
                    var viewport = item as Viewport;
                    if (viewport != null && viewport.Number > 0)
                    {
                        renderTarget.DrawText(viewport.Number.ToString(CultureInfo.CurrentCulture), res.TextFormat, rect, res.TextBrush);
                    }
                    break;
            }
        }
    }
}
