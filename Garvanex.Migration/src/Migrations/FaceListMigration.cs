using CentralServer;

namespace Garvanex.Migration.Migrations
{
    public class FaceListMigration : ResourceMigration<FaceList>
    {
        public FaceListMigration(FaceList source) : base(source)
        {
        }

        /// <summary>
        /// A face list with the same title as an existing one is merged into it.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            return GetMergeTargetByTitle();
        }
    }
}
