/*
 * Describes a zone icon on a map and moves its settings to and from SecurityZoneUiData XML.
 * GetUiData turns location, icon id, colours, scales and ShowState into that form. SetUiData
 * reapplies them against the scene's size and returns false without changes when deserialization
 * fails. Compute returns a copy for rendering, and IsDrawableOnLayer limits drawing to the Items,
 * Handles and Text layers.
 */
using System;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Controls;
using SharpDX;

namespace Garvanex.D2D.Maps
{
	public class SecurityZone : MapIconItem, ISceneItem
	{
		public bool ShowState { get; set; }
		public string StateTitle { get; set; }
		public SecurityZone()
		{
			IsTitleVisible = true;
			IsSelectable = true;
			DefaultIconId = ImageHelpers.GetId(ImageType.Zone);
			ShowState = true;
		}

		/// <summary>
		/// ShowState and StateTitle are copied after the base copy, so Compute's result keeps the
		/// state line that the renderer appends.
		/// </summary>
		public SecurityZone(SecurityZone other)
			: base(other)
		{
			ShowState = other.ShowState;
			StateTitle = other.StateTitle;
		}

		public bool IsDrawableOnLayer(ILayer layer)
		{
			var enumType = ((MapLayer)layer).LayerType;
			switch (enumType)
			{
				case MapLayer.MapLayerType.Items:
				case MapLayer.MapLayerType.Handles:
				case MapLayer.MapLayerType.Text:
					return true;
			}

			return false;
		}

		public override object Clone()
		{
			// MemberwiseClone copies fields shallowly, so reference-typed members end up shared
			// with the original.
			return MemberwiseClone();
		}

		protected override IUiProperties CreateUiProperties()
		{
			return new SecurityZoneUiProperties(this);
		}

		protected string GetUiData(MapData scene)
		{
			return new SecurityZoneUiData
			{
				RelativeLocation = Location.ToRelative(scene.Size).ToPointF(),
				IconId = IconId,
				IconColor = IconColor?.ToHtmlColor(),
				TitleColor = TitleColor?.ToHtmlColor(),
				ShowState = ShowState,
				IconScale = IconScale,
				TextScale = TextScale,
				IconOutlineColor = IconOutlineColor?.ToHtmlColor(),
				TitleOutlineColor = TitleOutlineColor?.ToHtmlColor(),
			}.SerializeXml();
		}

		protected bool SetUiData(MapData scene, string xml)
		{
			SecurityZoneUiData inst;

			if (!xml.TryDeserializeXml(out inst))
			{
				return false;
			}

			Location = inst.RelativeLocation.ToPoint().ToAbsolute(scene.Size);
			IconId = inst.IconId;
			ShowState = inst.ShowState;
			IconColor = inst.IconColor.ToColor();
			TitleColor = inst.TitleColor.ToColor();
			// A scale of 0, which is what XML without the element produces, becomes 1.0; any other
			// value, for example 1.5, is kept.
			IconScale = !Equals(inst.IconScale, 0.0) ? inst.IconScale : 1.0;
			TextScale = !Equals(inst.TextScale, 0.0) ? inst.TextScale : 1.0;
			IconOutlineColor = inst.IconOutlineColor.ToColor();
			TitleOutlineColor = inst.TitleOutlineColor.ToColor();

			return true;
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new SecurityZone(this);
		}
	}
}
