/*
 * Migrates a user group, choosing its merge target through the base class's lookup by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class UserGroupMigration : ResourceMigration<UserGroup>
    {
        public UserGroupMigration(UserGroup source) : base(source)
        {
        }

        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
