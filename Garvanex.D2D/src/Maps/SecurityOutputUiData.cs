/*
 * Holds the XML form of a SecurityOutput's stored settings, with colours kept as strings and the
 * location as SecurityOutput converts it against the scene size. The XmlRoot name sets the root
 * element, which stored strings must match to read back.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
	[Serializable]
	[XmlRoot("CsSecurityOutputUiData")]
	public class SecurityOutputUiData
	{
		public PointF RelativeLocation;
		public string IconId;
		public string IconColor;
		public string TitleColor;
		/// <summary>
		/// XML without a ShowState element reads back as true.
		/// </summary>
		public bool ShowState = true;
		public double IconScale;
		public double TextScale;
		public string IconOutlineColor;
		public string TitleOutlineColor;

		/// <summary>
		/// XmlSerializer calls ShouldSerialize methods by name and leaves out a null icon id or
		/// colour, which then reads back as null.
		/// </summary>
		[UsedImplicitly]
		public bool ShouldSerializeIconId()
		{
			return IconId != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeIconColor()
		{
			return IconColor != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeTitleColor()
		{
			return TitleColor != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeIconOutlineColor()
		{
			return IconOutlineColor != null;
		}

		[UsedImplicitly]
		public bool ShouldSerializeTitleOutlineColor()
		{
			return TitleOutlineColor != null;
		}
	}
}
