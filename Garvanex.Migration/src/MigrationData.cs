namespace Garvanex.Migration
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using CentralServer;
    using Garvanex.Migration.Migrations;

    /// <summary>
    /// The migrations of a context, one list per object kind in the context's order.
    /// </summary>
    public class MigrationData
    {
        private readonly MigrationContext _context;
        private readonly Dictionary<CSObjectTypes, IList> _objectLists = new Dictionary<CSObjectTypes, IList>();

        public MigrationData(MigrationContext context)
        {
            _context = context;
            foreach (var csObjectType in context.ObjectTypes)
            {
                _objectLists[csObjectType] = new List<IMigration>();
            }
        }

        /// <summary>
        /// The server the source data was taken from, if the source names one.
        /// </summary>
        public Server SourceServer { get; set; }

        public IReadOnlyDictionary<CSObjectTypes, IList> ObjectLists => _objectLists;

        public IEnumerable<IMigration> GetMigrations()
        {
            return _objectLists.Values.SelectMany(x => x.Cast<IMigration>());
        }

        /// <summary>
        /// Plans the migration of a source object. Objects of a kind the context does not move are
        /// left out; returns the migration, or null when left out.
        /// </summary>
        public IMigration Add(ICSObject source)
        {
            if (source == null || !_objectLists.TryGetValue(source.ObjectType, out var list))
            {
                return null;
            }

            var migration = MigrationFactory.Create(source);
            migration.Context = _context;
            list.Add(migration);
            return migration;
        }

        /// <summary>
        /// The migration of the source object of the given kind and id, or null.
        /// </summary>
        public IMigration Find(CSObjectTypes csObjectType, int sourceId)
        {
            return _objectLists.TryGetValue(csObjectType, out var list)
                ? list.Cast<IMigration>().FirstOrDefault(x => x.Source.Id == sourceId)
                : null;
        }

        /// <summary>
        /// The migration of the source resource with the given id (resource ids are unique over
        /// all resource kinds), or null.
        /// </summary>
        public IMigration FindResource(int sourceId)
        {
            return GetMigrations().FirstOrDefault(x => x.Source is IResource && x.Source.Id == sourceId);
        }
    }
}
