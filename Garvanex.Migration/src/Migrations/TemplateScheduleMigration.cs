using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TemplateScheduleMigration : ResourceMigration<TemplateSchedule>
    {
        public TemplateScheduleMigration(TemplateSchedule source) : base(source)
        {
        }

        /// <summary>
        /// A template schedule with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
