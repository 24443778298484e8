using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class DefaultGraphicMigration : ResourceMigration<DefaultGraphic>
    {
        public DefaultGraphicMigration(DefaultGraphic source) : base(source)
        {
        }

        /// <summary>
        /// A graphic with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
