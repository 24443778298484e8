using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateAssignmentGroupMigration : ResourceMigration<TemplateAssignmentGroup>
    {
        public TemplateAssignmentGroupMigration(TemplateAssignmentGroup source) : base(source)
        {
        }

        /// <summary>
        /// A template assignment group with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
