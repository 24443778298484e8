using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class FontMigration : ResourceMigration<FontResource>
    {
        public FontMigration(FontResource source) : base(source)
        {
        }

        /// <summary>
        /// A font with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
