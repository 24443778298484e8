/*
 * Supplies the base scene renderer with its layers (one per MapLayerType value), a renderer for
 * each item type, the clearing step and its own pass for the Handles layer. The base class looks
 * up renderers through GetRenderer and calls OnClearing and OnLayerRendering while drawing a
 * frame.
 */
using System;
using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Draws a map frame layer by layer, picking each item's renderer by its exact type; handles
    /// are drawn only for selected or hovered items, the active one last.
    /// </summary>
    public class MapRenderer : SceneRenderer<MapResources, Scene, MapLayer>
    {
        /// <summary>
        /// Keyed by exact runtime type, so a subclass of a listed type finds no entry.
        /// </summary>
        private readonly IDictionary<Type, ISceneItemRenderer> _renderers;

        public MapRenderer()
            : base(EnumLayer<MapLayer.MapLayerType, MapLayer>.CreateLayers())
        {
            // One IconItemRenderer instance is shared by every plain icon item type; it and the
            // security renderers are given this renderer.
            var icons = new IconItemRenderer(this);
            _renderers = new Dictionary<Type, ISceneItemRenderer>
            {
                { typeof(SlippyMap), new SlippyMapRenderer() },
                { typeof(Background), new BackgroundRenderer() },
                { typeof(Attribution), new AttributionRenderer() },
                { typeof(Camera), new CameraRenderer() },
                { typeof(Indicator), new IndicatorRenderer() },
                { typeof(MapLink), icons },
                { typeof(UserButton), icons },
                { typeof(SharedLayout), icons },
                { typeof(Door), icons },
                { typeof(Webpage), icons },
                { typeof(DataChannel), icons },
                { typeof(Zone), icons },
                { typeof(ControlPanel), icons },
                { typeof(AccessControlMapIconItem), icons },
                { typeof(SecurityZone), new SecurityZoneRenderer(this) },
                { typeof(SecurityOutput), new SecurityOutputRenderer(this) },
                { typeof(SecurityPartition), new SecurityPartitionRenderer(this) }
            };
        }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            ISceneItemRenderer renderer;
            // Returns null for any item whose type is not in the table.
            return _renderers.TryGetValue(item.GetType(), out renderer) ? renderer : null;
        }

        /// <summary>
        /// Items draw in client pixels, so the target keeps the identity transform.
        /// </summary>
        protected override void OnClearing(RenderingEventArgs<MapResources, Scene> e)
        {
            e.RenderTarget.Transform = Matrix3x2.Identity;
            // With no BackColor, Clear is skipped and the target keeps whatever it already holds.
            if (e.Resources.BackColor.HasValue)
            {
                e.RenderTarget.Clear(e.Resources.BackColor.Value);
            }
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<MapResources, Scene, MapLayer> e)
        {
            // Every layer except Handles uses the base layer pass unchanged.
            if (e.Layer.LayerType != MapLayer.MapLayerType.Handles)
            {
                base.OnLayerRendering(e);
                return;
            }

            var active = new List<ISceneItem>();
            foreach (var item in e.Scene.Items)
            {
                var dataItem = item as ISceneDataItem;
                // Items that are not ISceneDataItem have no Status, so they never get handles
                // here.
                if (dataItem == null || !item.IsDrawableOnLayer(e.Layer))
                {
                    continue;
                }
                if (!dataItem.Status.HasFlag(ItemStatuses.Selected) && !dataItem.Status.HasFlag(ItemStatuses.MouseOver))
                {
                    continue;
                }
                // Active items are held back. If A is active and B and C are only selected, the
                // order is B, C, then A, so A's handles land on top.
                if (dataItem.Status.HasFlag(ItemStatuses.Active))
                {
                    active.Add(item);
                }
                else
                {
                    SafeRender(e.RenderTarget, e.Scene, item, e.Resources, e.Layer);
                }
            }
            // Draws the held-back active items after all the others.
            foreach (var item in active)
            {
                SafeRender(e.RenderTarget, e.Scene, item, e.Resources, e.Layer);
            }
        }
    }
}
