using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class PlaylistItemMigration : Migration<PlaylistItem>
    {
        public PlaylistItemMigration(PlaylistItem source) : base(source)
        {
        }

        /// <summary>
        /// The same resource at the same place of the same playlist (as they are on the target server) is merged.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var playlistId = MapReference(Source.PlaylistId);
            var resourceId = MapReference(Source.ResourceId);
            return FindOnServer(x => x.PlaylistId == playlistId && x.ResourceId == resourceId && x.Order == Source.Order);
        }
    }
}
