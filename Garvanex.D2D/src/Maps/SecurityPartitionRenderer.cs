/*
 * Draws a SecurityPartition across four layers: the shape on Sectors, the item on Items, shape
 * handles on Handles and the title on Text. It overrides Render directly, so no per-item transform
 * is passed, and the title is placed at the shape's Centroid.
 */
using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.Maps
{
	public class SecurityPartitionRenderer : MapShapeItemRenderer
	{
		public SecurityPartitionRenderer(MapRenderer mapRenderer)
			: base(mapRenderer)
		{
		}

		public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer layer)
		{
			switch (layer.LayerType)
			{
				case MapLayer.MapLayerType.Sectors:
					DrawShape(renderTarget, scene, (SecurityPartition)sceneItem, resources);
					break;

				case MapLayer.MapLayerType.Items:
					DrawItem(renderTarget, scene, (SecurityPartition)sceneItem, resources);
					break;

				case MapLayer.MapLayerType.Handles:
					DrawHandles(renderTarget, scene, (SecurityPartition)sceneItem, resources);
					break;

				case MapLayer.MapLayerType.Text:
					DrawTitle(renderTarget, scene, (SecurityPartition)sceneItem, resources);
					break;
			}
		}

		void DrawHandles(RenderTarget renderTarget, IScene scene, SecurityPartition item, MapResources resources)
		{
			if (!HasAnyHandle(item))
			{
				return;
			}
			DrawShapeHandles(renderTarget, scene, item, resources);
		}

		void DrawTitle(RenderTarget renderTarget, IScene scene, SecurityPartition item, MapResources resources)
		{
			if (!item.IsTitleVisible)
			{
				return;
			}

			// Unlike the icon items, no state line is appended; a null Title draws nothing.
			string text = item.Title;
			if (text == null)
			{
				return;
			}

			// The block from DrawingStateBlock is disposed once the title is drawn, even if
			// drawing throws.
			using (HelpersD2D.DrawingStateBlock(renderTarget))
			{
				DrawItemTitle(text, renderTarget, scene, item, resources, item.Centroid);
			}
		}
	}
}
