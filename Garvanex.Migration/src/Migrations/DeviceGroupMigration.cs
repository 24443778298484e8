using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class DeviceGroupMigration : ResourceMigration<DeviceGroup>
    {
        public DeviceGroupMigration(DeviceGroup source) : base(source)
        {
        }

        /// <summary>
        /// A device group with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
