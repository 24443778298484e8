using System.Linq;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// Device auto-discovery against the central-server stand-in. The Devices table opens it only while the
    /// licence has a free channel, which the stand-in's never has: the wizard's own view model is driven here.
    /// </summary>
    public class DeviceAutoDiscoveryTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public DeviceAutoDiscoveryTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void A_scan_lists_the_devices_the_server_finds_with_their_channels()
        {
            using (new MainWindowSession(_host.Port))
            {
                var wizard = new DeviceAutoDiscoveryViewModel();
                wizard.StartScanCommand.Execute(false);
                MainWindowSession.WaitFor(() => !wizard.IsSearching);

                Assert.Equal(new[] { "192.0.2.31", "192.0.2.32" }, wizard.FoundDevices.Select(x => x.Host).OrderBy(x => x));
                Assert.Equal(3, wizard.FoundChannels.Count);

                // Back to no model: the channels go and the automatic title names the host.
                var device = wizard.FoundDevices.First(x => x.Channels.Count > 0);
                device.ModelId = 0;
                Assert.Empty(device.Channels);
                Assert.Contains(device.Host, device.DeviceTitle);
            }
        }
    }
}
