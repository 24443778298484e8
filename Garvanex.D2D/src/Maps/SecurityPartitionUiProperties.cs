/*
 * Presents the owning SecurityPartition's Location, narrowed to float, as a read-only Location
 * entry; each read builds a new UiPointF.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
	public class SecurityPartitionUiProperties : UiProperties<SecurityPartition>
	{
		public SecurityPartitionUiProperties(SecurityPartition owner)
			: base(owner)
		{
		}

		[DisplayName("Location")]
		public UiPointF Location => new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y);
	}
}
