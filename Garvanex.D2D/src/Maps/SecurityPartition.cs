/*
 * Models a filled map shape and round-trips it through SecurityPartitionUiData XML. GetUiData
 * converts the location and every shape point against the scene size and writes colours as
 * strings. SetUiData reverses each step and returns false, changing nothing, when the XML does not
 * deserialize. Compute gives the renderer a fresh copy, and IsDrawableOnLayer admits the Sectors
 * layer in addition to the Items, Handles and Text layers.
 */
using System;
using System.Linq;
using System.Windows;
using SharpDX;
using Garvanex.Infrastructure.Serialization;

namespace Garvanex.D2D.Maps
{
	public class SecurityPartition : MapShapeItem, ISceneItem
	{
		public bool UseIndicatorColor { get; set; }
		public SecurityPartition()
		{
			IsSelectable = true;
			IsTitleVisible = true;
			PlacementPriority = 1;
		}

		public SecurityPartition(SecurityPartition other)
			: base(other)
		{
			UseIndicatorColor = other.UseIndicatorColor;
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new SecurityPartition(this);
		}

		public bool IsDrawableOnLayer(ILayer layer)
		{
			// layer must be a MapLayer; another ILayer type throws on the cast.
			var type = ((MapLayer)layer).LayerType;
			switch (type)
			{
				case MapLayer.MapLayerType.Sectors:
				case MapLayer.MapLayerType.Items:
				case MapLayer.MapLayerType.Handles:
				case MapLayer.MapLayerType.Text:
					return true;
			}

			return false;
		}

		protected override IUiProperties CreateUiProperties()
		{
			return new SecurityPartitionUiProperties(this);
		}

		protected string GetUiData(MapData scene)
		{
			return new SecurityPartitionUiData
			{
				RelativeLocation = Location.ToRelative(scene.Size).ToPointF(),
				TitleColor = TitleColor?.ToHtmlColor(),
				TextScale = TextScale,
				TitleOutlineColor = TitleOutlineColor?.ToHtmlColor(),
				Title = Title,
				Color = Color?.ToHtmlColor(),
				OutlineColor = OutlineColor?.ToHtmlColor(),
				ShowTitle = ShowTitle,
				UseIndicatorColor = UseIndicatorColor,
				RelativePoints = Points.Select(x => x.ToRelative(scene.Size).ToPointF()).ToArray(),
				ShapeType = ShapeType,
				LockScale = LockScale
			}.SerializeXml();
		}

		protected bool SetUiData(MapData scene, string xml)
		{
			SecurityPartitionUiData inst;

			if (!xml.TryDeserializeXml(out inst))
			{
				return false;
			}

			Location = inst.RelativeLocation.ToPoint().ToAbsolute(scene.Size);
			TitleColor = inst.TitleColor.ToColor();
			// Only TextScale gets the zero-to-1.0 default. LockScale keeps 0, which is also what
			// it reads back as when ShouldSerializeLockScale left it out.
			TextScale = !Equals(inst.TextScale, 0.0) ? inst.TextScale : 1.0;
			TitleOutlineColor = inst.TitleOutlineColor.ToColor();
			// Each point is restored with the same scene-size conversion GetUiData applied,
			// keeping the points' order and count.
			Points = inst.RelativePoints.Select(x => x.ToPoint().ToAbsolute(scene.Size)).ToArray();
			ShapeType = inst.ShapeType;
			Title = inst.Title;
			ShowTitle = inst.ShowTitle;
			UseIndicatorColor = inst.UseIndicatorColor;
			Color = inst.Color.ToColor();
			OutlineColor = inst.OutlineColor.ToColor();
			LockScale = inst.LockScale;

			return true;
		}
	}
}
