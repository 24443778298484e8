/*
 * Renders geographic map scenes with Direct2D. It clears the target to the resource back colour
 * and clips every layer except attribution to the scene bounds. Items are drawn layer by layer
 * through per-type renderers. On the handles layer only selected or hovered items are drawn, and
 * the active item is held back and drawn last so that it ends up on top.
 */
using System.Collections.Generic;
using Garvanex.Infrastructure.Utililities;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.Maps.GeoMap
{
    /// <summary>
    /// Chooses an item renderer by the item's exact runtime type; subclasses of the listed types
    /// are not matched, and types it does not list go to the map renderer's table.
    /// </summary>
    public class MapRenderer : Maps.MapRenderer
    {
        public MapRenderer()
        {
        }

        /// <summary>
        /// The table is static, so every instance shares and reuses the same renderer objects.
        /// </summary>
        private static readonly IDictionary<System.Type, ISceneItemRenderer> Renderers = new Dictionary<System.Type, ISceneItemRenderer>()
        {                                                                          
                    {typeof(SlippyMap), new SlippyMapRenderer()},
                    {typeof(Camera), new CameraRenderer()},
                    {typeof(MapLink), new MapLinkRenderer()},
                    {typeof(UserButton), new UserButtonRenderer()},
                    {typeof(Attribution), new AttributionRenderer()},
                    {typeof(SharedLayout), new SharedLayoutRenderer()},
                    {typeof(Door), new DoorRenderer()}
        };

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            // A type missing from the table falls through the null-coalescing to the base lookup.
            return Renderers.GetValueOrDefault(item.GetType()) ?? base.GetRenderer(item);
        }

        protected override void OnClearing(RenderingEventArgs<MapResources, Scene> e)
        {
            e.RenderTarget.Clear((SharpDX.Color4?)e.Resources.BackColor);
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            // Attribution gets no clip and may extend past the scene bounds; every other layer is
            // clipped to them.
            var clipRect = (e.Layer.LayerType != MapLayer.MapLayerType.Attribution) ? (SharpDX.RectangleF?)e.Scene.Bounds.ToRectangleF() : null;

            if (clipRect != null)
            {
                // Each push is matched by the pop below. A layer type not handled by the switch
                // still gets a push and pop pair with nothing drawn between them.
                e.RenderTarget.PushAxisAlignedClip(clipRect.Value, AntialiasMode.PerPrimitive);
            }

            switch (e.Layer.LayerType)
            {
                case MapLayer.MapLayerType.SlippyMap:
                case MapLayer.MapLayerType.Sectors:
                case MapLayer.MapLayerType.Items:
                case MapLayer.MapLayerType.Attribution:
                    RenderLayer(e);
                    break;
                case MapLayer.MapLayerType.Handles:
                    RenderHandles(e);
                    break;
            }

            if (clipRect != null)
            {
                e.RenderTarget.PopAxisAlignedClip();
            }
        }

        protected override void OnRendering(RenderingEventArgs<MapResources, Scene> e)
        {
            e.RenderTarget.Clear((SharpDX.Color4?)e.Resources.BackColor);
            base.OnRendering(e);
        }

        /// <summary>
        /// Draws only ISceneDataItem items on this layer that are Selected or MouseOver. Active
        /// ones are collected and drawn after the rest, so they paint over them. For example, A
        /// (Selected), B (Selected|Active) and C (MouseOver) are drawn in the order A, C, B.
        /// </summary>
        private void RenderHandles(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            var itemsToRenderLater = new List<ISceneItem>();
            foreach (var item in e.Scene.Items)
            {
                if (item.IsDrawableOnLayer(e.Layer))
                {
                    var item2 = item as ISceneDataItem;
                    if (item2 != null)
                    {
                        if (item2.Status.HasFlag(ItemStatuses.Selected) || item2.Status.HasFlag(ItemStatuses.MouseOver))
                        {
                            if (item2.Status.HasFlag(ItemStatuses.Active))
                            {
                                itemsToRenderLater.Add(item);
                            }
                            else
                            {
                                SafeRender(e.RenderTarget, e.Scene, item, e.Resources, e.Layer);
                            }
                        }
                    }
                }
            }
            foreach (var item in itemsToRenderLater)
            {
                SafeRender(e.RenderTarget, e.Scene, item, e.Resources, e.Layer);
            }
        }

        /// <summary>
        /// Scene order decides overlap: items later in e.Scene.Items are drawn over earlier ones.
        /// </summary>
        private void RenderLayer(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            foreach (var item in e.Scene.Items)
            {
                if (item.IsDrawableOnLayer(e.Layer))
                {
                    SafeRender(e.RenderTarget, e.Scene, item, e.Resources, e.Layer);
                }
            }
        }
    }
}
