using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateCategoryMigration : ResourceMigration<TemplateCategory>
    {
        public TemplateCategoryMigration(TemplateCategory source) : base(source)
        {
        }

        /// <summary>
        /// A template category with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
