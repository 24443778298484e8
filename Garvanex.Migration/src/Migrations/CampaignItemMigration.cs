using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class CampaignItemMigration : Migration<CampaignItem>
    {
        public CampaignItemMigration(CampaignItem source) : base(source)
        {
        }

        /// <summary>
        /// The same resource at the same place of the same campaign (as they are on the target server) is merged.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var campaignId = MapReference(Source.CampaignId);
            var resourceId = MapReference(Source.ResourceId);
            return FindOnServer(x => x.CampaignId == campaignId && x.ResourceId == resourceId && x.Order == Source.Order);
        }
    }
}
