using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateVariableMigration : ResourceMigration<TemplateVariable>
    {
        public TemplateVariableMigration(TemplateVariable source) : base(source)
        {
        }

        /// <summary>
        /// A template variable with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
