/*
 * Presents the owning SecurityOutput's Location, narrowed to float, as a read-only Location entry
 * in the Appearance category; each read builds a new UiPointF.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
	public class SecurityOutputUiProperties : UiProperties<SecurityOutput>
	{
		public SecurityOutputUiProperties(SecurityOutput owner)
			: base(owner)
		{
		}

		[Category("Appearance")]
		[DisplayName("Location")]
		public UiPointF Location => new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y);
	}
}
