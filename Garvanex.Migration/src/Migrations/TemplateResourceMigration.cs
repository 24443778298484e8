using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateResourceMigration : ResourceMigration<TemplateResource>
    {
        public TemplateResourceMigration(TemplateResource source) : base(source)
        {
        }

        /// <summary>
        /// A template resource with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
