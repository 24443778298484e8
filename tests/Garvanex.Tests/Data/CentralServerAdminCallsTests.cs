using System.Linq;
using CentralServer;
using Garvanex.Data;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    /// <summary>
    /// The administration calls beyond reads and writes, made through the client's DataManager to
    /// the stand-in.
    /// </summary>
    public class CentralServerAdminCallsTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public CentralServerAdminCallsTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        private Session Login() => new Session(GarvanexConnection.CreateConnection(_host.Args("admin", "admin")));

        [Fact]
        public void Device_configuration_definitions_carry_the_driver_options_for_each_channel()
        {
            using (var session = Login())
            {
                var definitions = session.DataManager.Do(x => x.GetDeviceConfigurationDefinitions(1030, DeviceConfigurationDefinitions.DefinitionFlags.Channels));

                Assert.Equal(new[] { 1031, 1032 }, definitions.Channels.Select(x => x.ChannelId));
                var options = ConfigSerializer.Default.GetElement<RtspConfigurationOptions>(definitions.Channels[0].Configuration, DeviceModelFeature.ChannelRtsp);
                Assert.Equal(554, options.DefaultPort);
                var ex = Assert.Throws<CSException>(() => session.DataManager.Do(x => x.GetDeviceConfigurationDefinitions(999999, DeviceConfigurationDefinitions.DefinitionFlags.Add)));
                Assert.Equal(CSException.ObjectNotFound, ex.ErrorCode);
            }
        }

        [Fact]
        public void Video_analytics_are_refused_for_want_of_a_licence()
        {
            using (var session = Login())
            {
                string configurations = null;
                var error = session.DataManager.Do(x => x.GetAvailableVideoAnalyticsConfigurations(null, out configurations));

                Assert.Equal(CSException.NotEnoughLicenses, error);
                Assert.Null(configurations);
            }
        }

        [Fact]
        public void Counters_under_channels_are_listed_and_bound_directory_groups_are_not()
        {
            using (var session = Login())
            {
                var counter = new VcaCounter { Id = session.IdGenerator.GetNextId(), Title = "Gate entries", ParentId = 1021 };
                var bound = new UserGroupLdap { Id = session.IdGenerator.GetNextId(), Title = "Security staff" };
                var request = new UpdateRequest();
                request.UpdateRequestObjects.Add(counter.ToUpdateRequestObject());
                request.UpdateRequestObjects.Add(bound.ToUpdateRequestObject());
                var result = session.DataWriter.Persist(request, DatabaseType.Main);
                Assert.Equal(UpdateResult.ResultCode.NoError, result.ErrorCode);

                var counters = session.DataManager.Do(x => x.GetCounters());
                var listed = Assert.Single(counters, x => x.DeviceCounterId == result.Map[counter.Id]);
                Assert.Equal(1021, listed.ChannelId);
                Assert.Equal("Gate entries", listed.Name);

                var groups = session.DataManager.Do(x => x.GetExternalUserGroups());
                Assert.Equal(new[] { "Facility management" }, groups.Select(x => x.FullName));
            }
        }
    }
}
