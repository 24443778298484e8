using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class TaskMigration : ResourceMigration<TaskResource>
    {
        public TaskMigration(TaskResource source) : base(source)
        {
        }

        /// <summary>
        /// A task with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
