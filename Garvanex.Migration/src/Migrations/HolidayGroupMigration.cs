using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class HolidayGroupMigration : ResourceMigration<HolidayGroup>
    {
        public HolidayGroupMigration(HolidayGroup source) : base(source)
        {
        }

        /// <summary>
        /// A holiday group with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
