using CentralServer;
using Garvanex.Infrastructure.Serialization;

namespace Garvanex.Migration.Migrations
{
    /// <summary>
    /// Migration of the content of a file resource. When the resource itself is added by the same
    /// import, a small placeholder (<see cref="TargetStub"/>) carrying the <see cref="ImportSource"/>
    /// goes with the resource, and the content replaces it once the resource has its id (see
    /// <see cref="MigrationManager.Migrate2"/>).
    /// </summary>
    public class BinaryDataMigration : Migration<BinaryData>
    {
        private int _stubId;

        public BinaryDataMigration(BinaryData source) : base(source)
        {
        }

        public BinaryData TargetStub { get; private set; }

        public ImportSource ImportSource { get; private set; }

        /// <summary>
        /// Content of the same name under the same resource (as it is on the target server) is
        /// merged.
        /// </summary>
        protected override ICSObject GetMergeTarget()
        {
            var resourceId = MapReference(Source.ResourceId);
            return FindOnServer(x => x.ResourceId == resourceId && x.Name == Source.Name);
        }

        protected override void OnTargetCreated(ICSObject target)
        {
            var binaryData = (BinaryData)target;
            ImportSource = new ImportSource { ServerName = Context.ResourceNamingStrategy.ServerName, SourceId = Source.Id };
            if (binaryData.ResourceId >= 0)
            {
                TargetStub = null;
                return;
            }

            if (_stubId == 0)
            {
                _stubId = Context.IdGenerator.GetNextId();
            }

            TargetStub = new BinaryData
            {
                Id = _stubId,
                ResourceId = binaryData.ResourceId,
                Name = binaryData.Name,
                Data = ImportSource.SerializeXml().GetBytes(),
            };
        }
    }
}
