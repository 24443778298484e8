using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class SoundFileMigration : ResourceMigration<SoundFile>
    {
        public SoundFileMigration(SoundFile source) : base(source)
        {
        }

        /// <summary>
        /// A sound file with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
