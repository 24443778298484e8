using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateFontMigration : ResourceMigration<TemplateFont>
    {
        public TemplateFontMigration(TemplateFont source) : base(source)
        {
        }

        /// <summary>
        /// A template font with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
