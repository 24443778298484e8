using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class LayoutMigration : ResourceMigration<Layout>
    {
        public LayoutMigration(Layout source) : base(source)
        {
        }

        /// <summary>
        /// A layout with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
