using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class RoleMigration : ResourceMigration<Role>
    {
        public RoleMigration(Role source) : base(source)
        {
        }

        /// <summary>
        /// A role with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
