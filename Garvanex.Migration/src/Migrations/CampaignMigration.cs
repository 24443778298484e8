using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class CampaignMigration : ResourceMigration<Campaign>
    {
        public CampaignMigration(Campaign source) : base(source)
        {
        }

        /// <summary>
        /// A campaign with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
