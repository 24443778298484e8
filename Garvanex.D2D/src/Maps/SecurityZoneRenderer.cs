/*
 * Draws a SecurityZone on the three layers it accepts: icon and connection status on Items, its
 * handle on Handles and its title, optionally with a state line, on Text. Each step uses
 * MapIconItemRenderer helpers with the item transform passed to OnRender. Other layer types draw
 * nothing.
 */
using System;
using Garvanex.Infrastructure.Extensions;
using System.Windows;
using System.Windows.Media;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.Maps
{
	public class SecurityZoneRenderer : MapIconItemRenderer
	{
		public SecurityZoneRenderer(MapRenderer mapRenderer)
			: base(mapRenderer)
		{
		}

		protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemTransform)
		{
			switch (enumLayer.LayerType)
			{
				case MapLayer.MapLayerType.Items:
					DrawItem(renderTarget, scene, (SecurityZone)sceneItem, resources, itemTransform);
					break;

				case MapLayer.MapLayerType.Handles:
					DrawHandles(renderTarget, scene, (SecurityZone)sceneItem, resources, itemTransform);
					break;

				case MapLayer.MapLayerType.Text:
					DrawTitle(renderTarget, scene, (SecurityZone)sceneItem, resources, itemTransform);
					break;
			}
		}

		void DrawHandles(RenderTarget renderTarget, IScene scene, SecurityZone item, MapResources resources, Matrix itemTransform)
		{
			if (!HasAnyHandle(item))
			{
				return;
			}
			DrawItemHandle(renderTarget, scene, item, resources, itemTransform);
		}

		void DrawItem(RenderTarget renderTarget, IScene scene, SecurityZone item, MapResources resources, Matrix itemTransform)
		{
			DrawIcon(new BitmapInfo(item.GetRenderIconId(), GetItemColor(item, resources)), renderTarget, scene, item, resources, itemTransform);
			// Drawn after the main icon, so the status icon lies over it.
			DrawConnectionStatusIcon(renderTarget, scene, item, resources, itemTransform);
		}

		void DrawTitle(RenderTarget renderTarget, IScene scene, SecurityZone item, MapResources resources, Matrix itemTransform)
		{
			if (!item.IsTitleVisible)
			{
				return;
			}

			// With ShowState set, StateTitle "Armed" and Title "Hall", the text becomes "Hall", a
			// newline, then "Armed". A null Title still yields a newline plus "Armed", so drawing
			// stops below only when Title is null and no state is appended.
			var text = item.Title;
			if (item.ShowState && item.StateTitle != null)
			{
				 text += Environment.NewLine + item.StateTitle;
			}

			if (text == null)
			{
				return;
			}

			DrawItemTitle(text, renderTarget, scene, item, resources, itemTransform);
		}
	}
}
