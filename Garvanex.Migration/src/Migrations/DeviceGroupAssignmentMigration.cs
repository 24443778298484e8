using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class DeviceGroupAssignmentMigration : Migration<DeviceGroupAssignment>
    {
        public DeviceGroupAssignmentMigration(DeviceGroupAssignment source) : base(source)
        {
        }

        /// <summary>
        /// The same device in the same group (both as they are on the target server) is merged.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var deviceGroupId = MapReference(Source.DeviceGroupId);
            var deviceId = MapReference(Source.DeviceId);
            return FindOnServer(x => x.DeviceGroupId == deviceGroupId && x.DeviceId == deviceId);
        }
    }
}
