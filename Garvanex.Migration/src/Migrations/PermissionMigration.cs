using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class PermissionMigration : Migration<Permission>
    {
        public PermissionMigration(Permission source) : base(source)
        {
        }

        /// <summary>
        /// A permission of the same recipient on the same resource (both as they are on the target
        /// server) is merged into the existing one.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var recipientId = MapReference(Source.RecipientId);
            var resourceId = MapReference(Source.ResourceId);
            return FindOnServer(x => x.RecipientId == recipientId && x.ResourceId == resourceId);
        }
    }
}
