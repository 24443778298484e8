/*
 * Holds the XML form of a SecurityPartition: location and shape points as SecurityPartition
 * converts them against the scene size, colours as strings, title settings and shape type. The
 * XmlRoot name fixes the root element that stored strings must carry.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
	[Serializable]
	[XmlRoot("CsSecurityPartitionUiData")]
	public class SecurityPartitionUiData
	{
		public PointF RelativeLocation;
		public string TitleColor;
		public double TextScale;
		public string TitleOutlineColor;
		public string Color;
		public string OutlineColor;
		public string Title;
		/// <summary>
		/// Has no initializer, so XML without ShowTitle reads back as false.
		/// </summary>
		public bool ShowTitle;
		public bool UseIndicatorColor;
		public PointF[] RelativePoints;
		public ShapeType ShapeType;
		public double LockScale;

		/// <summary>
		/// A LockScale of 0.0 is left out of the XML and reads back as 0.0, so omitting it loses
		/// nothing.
		/// </summary>
		[UsedImplicitly]
		public bool ShouldSerializeLockScale()
		{
			return LockScale != 0.0;
		}

		[UsedImplicitly]
		public bool ShouldSerializeTitleColor()
		{
			return TitleColor != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeTitleOutlineColor()
		{
			return TitleOutlineColor != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeColor()
		{
			return Color != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeOutlineColor()
		{
			return OutlineColor != null;
		}
	}
}
