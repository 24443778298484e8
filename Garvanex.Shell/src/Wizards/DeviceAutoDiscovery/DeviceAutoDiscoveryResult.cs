/*
 * Dialog result carrying device and channel counts; OnReset sets both counts back to zero.
 */
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
	public class DeviceAutoDiscoveryResult : ViewDialogResult
	{
		public DeviceAutoDiscoveryResult() : base(false)
		{
		}

		public int DevicesCount { get; set; }
		public int ChannelCount { get; set; }

		protected override void OnReset()
		{
			DevicesCount = 0;
			ChannelCount = 0;
		}
	}
}
