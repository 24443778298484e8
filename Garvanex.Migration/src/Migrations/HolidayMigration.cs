using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class HolidayMigration : ResourceMigration<Holiday>
    {
        public HolidayMigration(Holiday source) : base(source)
        {
        }

        /// <summary>
        /// A holiday with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
