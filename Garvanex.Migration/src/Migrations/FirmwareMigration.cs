using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class FirmwareMigration : ResourceMigration<Firmware>
    {
        public FirmwareMigration(Firmware source) : base(source)
        {
        }

        /// <summary>
        /// A firmware with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
