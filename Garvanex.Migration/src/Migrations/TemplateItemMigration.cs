using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateItemMigration : Migration<TemplateItem>
    {
        public TemplateItemMigration(TemplateItem source) : base(source)
        {
        }

        /// <summary>
        /// The entry of the same name showing the same resource in the same template (as they are on the target server) is merged.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var templateId = MapReference(Source.TemplateId);
            var resourceId = MapReference(Source.ResourceId);
            return FindOnServer(x => x.TemplateId == templateId && x.ResourceId == resourceId && x.Name == Source.Name);
        }
    }
}
