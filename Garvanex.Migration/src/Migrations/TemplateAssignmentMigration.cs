using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateAssignmentMigration : Migration<TemplateAssignment>
    {
        public TemplateAssignmentMigration(TemplateAssignment source) : base(source)
        {
        }

        /// <summary>
        /// The same template placed on the same resource (as they are on the target server) is merged.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var templateId = MapReference(Source.TemplateId);
            var resourceId = MapReference(Source.ResourceId);
            return FindOnServer(x => x.TemplateId == templateId && x.ResourceId == resourceId);
        }
    }
}
