/*
 * Describes one output icon on a map and how its settings move to and from a stored XML string.
 * GetUiData packs location, icon, colours, scales and ShowState into a SecurityOutputUiData and
 * serializes it. SetUiData reads the same shape back and reapplies it against the scene's size; it
 * returns false without changing anything when deserialization fails. Compute hands the renderer a
 * new copy, and IsDrawableOnLayer limits drawing to the Items, Handles and Text layers.
 */
using System;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Controls;
using SharpDX;

namespace Garvanex.D2D.Maps
{
	public class SecurityOutput : MapIconItem, ISceneItem
	{
		/// <summary>
		/// When true and StateTitle is non-null, the renderer adds StateTitle as a second title
		/// line.
		/// </summary>
		public bool ShowState { get; set; }
		public string StateTitle { get; set; }
		public SecurityOutput()
		{
			IsTitleVisible = true;
			IsSelectable = true;
			DefaultIconId = ImageHelpers.GetId(ImageType.Output);
			ShowState = true;
		}

		public SecurityOutput(SecurityOutput other)
			: base(other)
		{
			ShowState = other.ShowState;
			StateTitle = other.StateTitle;
		}

		/// <summary>
		/// layer must be a MapLayer; any other ILayer type throws on the cast.
		/// </summary>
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
			return MemberwiseClone();
		}

		protected override IUiProperties CreateUiProperties()
		{
			return new SecurityOutputUiProperties(this);
		}

		protected string GetUiData(MapData scene)
		{
			return new SecurityOutputUiData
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
			SecurityOutputUiData inst;

			if (!xml.TryDeserializeXml(out inst))
			{
				return false;
			}

			Location = inst.RelativeLocation.ToPoint().ToAbsolute(scene.Size);
			IconId = inst.IconId;
			ShowState = inst.ShowState;
			IconColor = inst.IconColor.ToColor();
			TitleColor = inst.TitleColor.ToColor();
			// A zero scale, which is what XML without the element produces, becomes 1.0; for
			// example IconScale 0 reads back as 1.0, while 2.5 stays 2.5.
			IconScale = !Equals(inst.IconScale, 0.0) ? inst.IconScale : 1.0;
			TextScale = !Equals(inst.TextScale, 0.0) ? inst.TextScale : 1.0;
			IconOutlineColor = inst.IconOutlineColor.ToColor();
			TitleOutlineColor = inst.TitleOutlineColor.ToColor();

			return true;
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new SecurityOutput(this);
		}
	}
}
