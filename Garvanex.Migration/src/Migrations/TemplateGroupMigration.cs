using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateGroupMigration : ResourceMigration<TemplateGroup>
    {
        public TemplateGroupMigration(TemplateGroup source) : base(source)
        {
        }

        /// <summary>
        /// A template group with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
