using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateMigration : ResourceMigration<Template>
    {
        public TemplateMigration(Template source) : base(source)
        {
        }

        /// <summary>
        /// A template with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
