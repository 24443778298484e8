using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class PlaylistMigration : ResourceMigration<Playlist>
    {
        public PlaylistMigration(Playlist source) : base(source)
        {
        }

        /// <summary>
        /// A playlist with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
