using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class VideoFileMigration : ResourceMigration<VideoFile>
    {
        public VideoFileMigration(VideoFile source) : base(source)
        {
        }

        /// <summary>
        /// A video file with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
