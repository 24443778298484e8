/*
 * Keeps a client-side copy of server objects for each database and keeps it in step with the
 * server by version. Every read goes through a per-database state made on first use: GetCache
 * loads a type once, GetData refreshes first, and GetCachedDataDirect reads without a round trip.
 * Refresh sends the versions held, merges what comes back into the maps, feeds resource and
 * relation changes into the UI resource graph, rebuilds the relation, permission and folder
 * lookups when their inputs change, and then raises DataChanged. Copies and snapshots are taken
 * under the same per-database lock that Refresh holds while it merges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data.Local;

namespace Garvanex.Data
{
    /// <summary>
    /// The session's cache of server objects, one entity set per database. A type is loaded on first
    /// use and brought up to date by version on <see cref="Refresh"/>. Resources and relations also
    /// feed a <see cref="UiResourceCache"/>, and the relation, permission and folder tables the
    /// <see cref="LookupData"/> of their database.
    /// </summary>
    public class DataReader
    {
        /// <summary>
        /// Kinds whose change makes Refresh rebuild the lookups. Resource is among them because the
        /// lookups carry the default resource sort order, which is taken from the UI resource graph
        /// that resource changes feed.
        /// </summary>
        private static readonly CSObjectTypes[] LookupTypes =
        {
            CSObjectTypes.Resource, CSObjectTypes.Relation, CSObjectTypes.Permission,
            CSObjectTypes.UserFolderRelation, CSObjectTypes.ResourceFolderRelation
        };

        /// <summary>
        /// Everything cached for one database; all of its fields are read and written only while
        /// holding its Lock.
        /// </summary>
        private class DbState
        {
            public readonly object Lock = new object();
            /// <summary>
            /// Made with a map for every known class, device model wrappers included, so indexing
            /// it by a known class finds an existing map. A negative map version means the type was
            /// never loaded.
            /// </summary>
            public readonly EntitySet Set = ServerDataExtensions.CreateEntitySet(true);
            public readonly UiResourceCache UiResources = new UiResourceCache();
            /// <summary>
            /// Null until the first refresh that sends a request, or until GetLookupData builds it.
            /// </summary>
            public DbCache DbCache;
        }

        private readonly DataManager _dataManager;
        /// <summary>
        /// Guarded by locking the dictionary itself. A state is added on first use, and nothing in
        /// this class removes one.
        /// </summary>
        private readonly Dictionary<DatabaseType, DbState> _databases = new Dictionary<DatabaseType, DbState>();

        public DataReader(DataManager dataManager)
        {
            _dataManager = dataManager;
        }

        /// <summary>
        /// Raised after a refresh brought changes, with the types that changed.
        /// </summary>
        public event EventHandler<DataChangedEventArgs> DataChanged;

        /// <summary>
        /// The cache of the main database.
        /// </summary>
        public EntitySet Cache => GetState(DatabaseType.Main).Set;

        private DbState GetState(DatabaseType databaseType)
        {
            // The lock makes sure two threads asking for a new database at the same time get the
            // same state.
            lock (_databases)
            {
                if (!_databases.TryGetValue(databaseType, out var state))
                {
                    state = new DbState();
                    _databases.Add(databaseType, state);
                }
                return state;
            }
        }

        /// <summary>
        /// The cached objects of a type, loaded from the server the first time.
        /// </summary>
        public IReadOnlyEntityMap<T> GetCache<T>(DatabaseType databaseType = DatabaseType.Main) where T : ICSObject
        {
            var state = GetState(databaseType);
            var csObjectType = ServerDataExtensions.GetCsObjectType<T>();
            bool loaded;
            lock (state.Lock)
            {
                // Only the version check is done under the lock. The refresh below runs outside it
                // because Refresh takes the lock itself, and only around its own steps.
                loaded = state.Set.GetEntityMap<T>().Version >= 0;
            }
            if (!loaded)
                Refresh(new[] { csObjectType }, databaseType);
            // Returns the map even when the refresh failed; in that case the map may still be
            // empty.
            return GetCachedDataDirect<T>(databaseType);
        }

        /// <summary>
        /// The objects of a type, brought up to date with the server first.
        /// </summary>
        public IReadOnlyEntityMap<T> GetData<T>(DatabaseType databaseType = DatabaseType.Main) where T : ICSObject
        {
            Refresh(new[] { ServerDataExtensions.GetCsObjectType<T>() }, databaseType);
            return GetCachedDataDirect<T>(databaseType);
        }

        /// <summary>
        /// What the cache holds for a type now, without asking the server.
        /// </summary>
        public IReadOnlyEntityMap<T> GetCachedDataDirect<T>(DatabaseType databaseType = DatabaseType.Main) where T : ICSObject
        {
            var state = GetState(databaseType);
            lock (state.Lock)
            {
                // This is the cache's own map, not a copy, so later refreshes change what the
                // caller sees.
                return state.Set.GetEntityMap<T>();
            }
        }

        /// <summary>
        /// One cached object, or null when the type holds no object with that id.
        /// </summary>
        public T GetCachedItem<T>(int id, DatabaseType databaseType = DatabaseType.Main) where T : ICSObject
        {
            // Loads the type on first use, so a type that was never loaded does not simply report
            // a miss.
            var map = GetCache<T>(databaseType);
            // The map is the live one that Refresh changes under this lock, so the lookup takes
            // the lock too.
            lock (GetState(databaseType).Lock)
            {
                return map.TryGetValue(id, out var item) ? item : default;
            }
        }

        /// <summary>
        /// Brings the types up to date and returns a snapshot of them.
        /// </summary>
        public CsObjectDataSet GetData(IEnumerable<CSObjectTypes> objectTypes, DatabaseType databaseType = DatabaseType.Main)
        {
            // Materialised because the types are read twice, by Refresh and by the copy loop, and
            // a lazy sequence would be evaluated twice.
            objectTypes = objectTypes.ToList();
            Refresh(objectTypes, databaseType);
            var state = GetState(databaseType);
            // The snapshot has new maps but holds the same object instances as the cache, not
            // clones.
            var set = new EntitySet();
            lock (state.Lock)
            {
                // Types the contract has no class for are skipped, as Refresh skips them.
                foreach (var csObjectType in objectTypes.Where(x => x.GetObjectType() != null))
                {
                    var type = csObjectType.GetObjectType();
                    var target = set[type];
                    var source = state.Set[type];
                    foreach (var item in source.Objects)
                        target.AddObject(item.Id, item);
                    // The version goes with the objects, so the snapshot records which server
                    // state it reflects.
                    target.Version = source.Version;
                }
            }
            return new CsObjectDataSet(set);
        }

        public CsObjectDataSet GetData(CSObjectTypes objectType, DatabaseType databaseType = DatabaseType.Main)
        {
            return GetData(new[] { objectType }, databaseType);
        }

        public Task<CsObjectDataSet> GetDataAsync(IEnumerable<CSObjectTypes> objectTypes, DatabaseType databaseType = DatabaseType.Main)
        {
            // The list is read on the calling thread, before the task starts.
            var types = objectTypes.ToList();
            return Task.Run(() => GetData(types, databaseType));
        }

        public Task<CsObjectDataSet> GetDataAsync(IEnumerable<CSObjectTypes> objectTypes, CancellationToken cancellationToken)
        {
            var types = objectTypes.ToList();
            return Task.Run(() => GetData(types), cancellationToken);
        }

        /// <summary>
        /// Asks the server for what changed in the types since the versions held. Returns whether
        /// anything changed, or null when the server could not be asked.
        /// </summary>
        public bool? Refresh(IEnumerable<CSObjectTypes> objectTypes, DatabaseType databaseType = DatabaseType.Main)
        {
            // Duplicates are removed so that no type is asked for twice, and kinds with no class
            // are dropped. For example, [Resource, Resource, Relation] sends two entries.
            var types = objectTypes.Distinct().Where(x => x.GetObjectType() != null).ToList();
            var state = GetState(databaseType);
            var changed = new List<CSObjectTypes>();
            try
            {
                // Device model wrappers are not versioned on the server. They are removed from the
                // request list and reloaded in full from the device model list every time.
                if (types.Remove(CSObjectTypes.DeviceModelWrapper))
                {
                    var models = _dataManager.Do(x => x.GetDeviceModels()).ToList();
                    lock (state.Lock)
                    {
                        var map = state.Set.GetEntityMap<DeviceModelWrapper>();
                        map.Clear();
                        foreach (var model in models)
                            map.Add(model.Id, new DeviceModelWrapper(model) { DatabaseType = databaseType });
                        // Version 0 marks the wrappers as loaded, so GetCache does not fetch them
                        // again. RefreshAllAsync still reloads them, because their version is not
                        // negative.
                        map.Version = 0;
                    }
                    changed.Add(CSObjectTypes.DeviceModelWrapper);
                }

                // When only wrappers were asked for, no object request is sent.
                if (types.Count > 0)
                {
                    var request = new ObjectRequest { DatabaseType = databaseType };
                    // The versions are read under the lock, but the request goes out after the
                    // lock is released, so other readers are not blocked during the server call.
                    lock (state.Lock)
                    {
                        foreach (var type in types)
                            request.Add(type, state.Set[type.GetObjectType()].Version);
                    }
                    var result = _dataManager.GetObjects(request);
                    lock (state.Lock)
                    {
                        foreach (var type in types)
                        {
                            var map = state.Set[type.GetObjectType()];
                            var version = map.Version;
                            // A type the result does not mention keeps its map and version
                            // unchanged.
                            if (!result.TryGetTypeResult(type, out var typeResult))
                                continue;
                            map.Update(type, result);
                            // A type counts as changed when its version moved or the result
                            // carried objects or deletions. For example, held version 7 and result
                            // version 7 with one object counts as changed.
                            if (map.Version != version || typeResult.Objects.Count > 0 || typeResult.DeletedIds.Count > 0)
                            {
                                changed.Add(type);
                                // Called after map.Update, so the relation map is already current
                                // when the graph is pruned against it.
                                if (type == CSObjectTypes.Resource || type == CSObjectTypes.Relation)
                                    ApplyToUiResources(state, typeResult);
                            }
                        }
                        // Also builds the lookups the first time any request succeeds, so
                        // GetLookupData finds them ready.
                        if (changed.Intersect(LookupTypes).Any() || state.DbCache == null)
                            state.DbCache = BuildDbCache(databaseType, state);
                    }
                }
            }
            catch (Exception ex) when (GarvanexConnection.IsConnectionFailure(ex) || ex is CSException)
            {
                System.Diagnostics.Trace.TraceWarning("Refresh failed: {0}", ex.Message);
                return null;
            }

            // Raised after every lock is released, so handlers that read the cache do not run
            // while holding it.
            if (changed.Count > 0)
                DataChanged?.Invoke(this, new DataChangedEventArgs(changed, false));
            return changed.Count > 0;
        }

        public bool? Refresh(CSObjectTypes objectType, DatabaseType databaseType = DatabaseType.Main)
        {
            return Refresh(new[] { objectType }, databaseType);
        }

        public Task<bool?> RefreshAsync(IEnumerable<CSObjectTypes> objectTypes, DatabaseType databaseType = DatabaseType.Main)
        {
            var types = objectTypes.ToList();
            return Task.Run(() => Refresh(types, databaseType));
        }

        public Task<bool?> RefreshAsync(IEnumerable<CSObjectTypes> objectTypes, CancellationToken cancellationToken)
        {
            var types = objectTypes.ToList();
            return Task.Run(() => Refresh(types), cancellationToken);
        }

        /// <summary>
        /// Refreshes every type loaded so far, in every database.
        /// </summary>
        public async Task RefreshAllAsync(CancellationToken cancellationToken = default)
        {
            List<KeyValuePair<DatabaseType, DbState>> databases;
            lock (_databases)
            {
                // The list of databases is copied first, so the dictionary lock is not held during
                // the refreshes.
                databases = _databases.ToList();
            }
            foreach (var database in databases)
            {
                // Cancellation is checked only between databases; a refresh that has started runs
                // to the end.
                cancellationToken.ThrowIfCancellationRequested();
                List<CSObjectTypes> types;
                lock (database.Value.Lock)
                {
                    // Only maps with a non-negative version are refreshed, that is, types that
                    // were loaded before.
                    types = database.Value.Set.Where(x => x.Value.Version >= 0).Select(x => x.Key.GetCsObjectType()).ToList();
                }
                if (types.Count > 0)
                    await RefreshAsync(types, database.Key).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Asks the server for its current versions and refreshes the loaded types that are behind,
        /// so changes made by other sessions reach this cache (and raise <see cref="DataChanged"/>).
        /// </summary>
        public void RefreshOutdated()
        {
            List<KeyValuePair<DatabaseType, DbState>> databases;
            lock (_databases)
            {
                databases = _databases.ToList();
            }
            foreach (var database in databases)
            {
                // One version query per database, made outside that database's lock.
                var versions = _dataManager.Do(x => x.GetVersions(database.Key));
                List<CSObjectTypes> outdated;
                lock (database.Value.Lock)
                {
                    // A type is refreshed only when the server reports a higher version than the
                    // one held. For example, held 12 and server 15 is refreshed; held 12 and
                    // server 12 is skipped. A type the server does not list is skipped too.
                    outdated = database.Value.Set
                        .Where(x => x.Value.Version >= 0 && x.Key != typeof(DeviceModelWrapper))
                        .Select(x => x.Key.GetCsObjectType())
                        .Where(x => versions.TryGetValue(x, out var version) && version > database.Value.Set[x.GetObjectType()].Version)
                        .ToList();
                }
                if (outdated.Count > 0)
                    Refresh(outdated, database.Key);
            }
        }

        /// <summary>
        /// A copy of the cache with new maps but the same objects.
        /// </summary>
        public EntitySet CopyCache(DatabaseType databaseType = DatabaseType.Main)
        {
            return Copy(databaseType, x => x);
        }

        /// <summary>
        /// A copy of the cache whose objects are clones, free to be edited.
        /// </summary>
        public EntitySet DeepCopyCache(DatabaseType databaseType = DatabaseType.Main)
        {
            // Each object is cloned through Clone, so edits to the copy do not touch the cache.
            return Copy(databaseType, x => (ICSObject)x.Clone());
        }

        /// <summary>
        /// A copy of the cache maps of the given kinds only (each present, empty when not loaded),
        /// with the same objects.
        /// </summary>
        public EntitySet CopyCache(IEnumerable<CSObjectTypes> objectTypes, DatabaseType databaseType = DatabaseType.Main)
        {
            return Copy(databaseType, x => x, objectTypes);
        }

        /// <summary>
        /// A copy of the cache maps of the given kinds only (each present, empty when not loaded),
        /// whose objects are clones.
        /// </summary>
        public EntitySet DeepCopyCache(IEnumerable<CSObjectTypes> objectTypes, DatabaseType databaseType = DatabaseType.Main)
        {
            return Copy(databaseType, x => (ICSObject)x.Clone(), objectTypes);
        }

        private EntitySet Copy(DatabaseType databaseType, Func<ICSObject, ICSObject> copy, IEnumerable<CSObjectTypes> objectTypes)
        {
            var state = GetState(databaseType);
            var set = new EntitySet();
            lock (state.Lock)
            {
                foreach (var objectType in objectTypes)
                {
                    // The indexer adds the map to the new set, so each requested kind is present
                    // even when the cache lacks it. ItemType gives the class to look up in the
                    // cache.
                    var target = set[objectType];
                    var type = target.ItemType;
                    // Checking first keeps the indexer from adding a map to the live cache.
                    if (!state.Set.Contains(type))
                        continue;
                    var source = state.Set[type];
                    foreach (var item in source.Objects)
                        target.AddObject(item.Id, copy(item));
                    target.Version = source.Version;
                }
            }
            return set;
        }

        private EntitySet Copy(DatabaseType databaseType, Func<ICSObject, ICSObject> copy)
        {
            var state = GetState(databaseType);
            var set = new EntitySet();
            lock (state.Lock)
            {
                foreach (var pair in state.Set)
                {
                    var target = set[pair.Key];
                    foreach (var item in pair.Value.Objects)
                        target.AddObject(item.Id, copy(item));
                    target.Version = pair.Value.Version;
                }
            }
            return set;
        }

        /// <summary>
        /// The resource graph snapshot of a database (resources and relations must be loaded).
        /// </summary>
        public IReadOnlyDictionary<int, UiResourceSlim> GetUiResources(DatabaseType databaseType = DatabaseType.Main)
        {
            var state = GetState(databaseType);
            lock (state.Lock)
            {
                // Read under the lock because ApplyToUiResources changes the graph under the same
                // lock.
                return state.UiResources.UiResources1;
            }
        }

        /// <summary>
        /// Lookups over relations, permissions and folder relations of a database, loading them
        /// first when needed.
        /// </summary>
        public LookupData GetLookupData(DatabaseType databaseType)
        {
            var state = GetState(databaseType);
            List<CSObjectTypes> missing;
            lock (state.Lock)
            {
                // A lookup kind with a negative version was never loaded.
                missing = LookupTypes.Where(x => state.Set[x.GetObjectType()].Version < 0).ToList();
            }
            if (missing.Count > 0)
                Refresh(missing, databaseType);
            lock (state.Lock)
            {
                // Still null when the refresh failed or no request was ever sent; the lookups are
                // then built from whatever the maps hold now.
                if (state.DbCache == null)
                    state.DbCache = BuildDbCache(databaseType, state);
                return state.DbCache.LookupData;
            }
        }

        private static void ApplyToUiResources(DbState state, ObjectTypeResult typeResult)
        {
            var cache = state.UiResources;
            if (typeResult.ObjectType == CSObjectTypes.Resource)
            {
                // A full result lists every resource. Cached entries that carry a resource but are
                // missing from it are removed; for example, cached 1, 2, 3 with full result 1, 3
                // removes 2.
                if (typeResult.IsFull)
                {
                    var present = new HashSet<int>(typeResult.Objects.Select(x => x.Id));
                    foreach (var id in cache.UiResources.Values.Where(x => x.Resource != null && !present.Contains(x.Id)).Select(x => x.Id).ToList())
                        cache.RemoveResource(id);
                }
                // Deletions are applied before additions, so an id that is both deleted and sent
                // back ends up present.
                foreach (var id in typeResult.DeletedIds)
                    cache.RemoveResource(id);
                foreach (var resource in typeResult.Objects.OfType<Resource>())
                    cache.AddOrUpdate(resource);
            }
            else
            {
                var relations = state.Set.GetEntityMap<Relation>();
                if (typeResult.IsFull)
                {
                    // The relation ids known to the graph come from its entries' children. Those
                    // no longer in the already-updated relation map are removed.
                    var known = cache.UiResources.Values.SelectMany(x => x.Children).Select(x => x.Id).Distinct().ToList();
                    foreach (var id in known.Where(x => !relations.ContainsKey(x)))
                        cache.RemoveRelation(id);
                }
                foreach (var id in typeResult.DeletedIds)
                    cache.RemoveRelation(id);
                foreach (var relation in typeResult.Objects.OfType<Relation>())
                    cache.AddOrUpdate(relation);
            }
            // The graph is rebuilt once, after all removals and additions.
            cache.UpdateUiResources();
            // The version is recorded under the Resource or Relation class, matching the type just
            // applied.
            cache.Versions[typeResult.ObjectType == CSObjectTypes.Resource ? typeof(Resource) : typeof(Relation)] = typeResult.Version;
        }

        private static DbCache BuildDbCache(DatabaseType databaseType, DbState state)
        {
            // The lists are copied while the caller holds the lock, so the background tasks build
            // their lookups from snapshots rather than the maps the next refresh changes.
            var relations = state.Set.GetEntityMap<Relation>().Values.ToList();
            var permissions = state.Set.GetEntityMap<Permission>().Values.ToList();
            var userFolders = state.Set.GetEntityMap<UserFolderRelation>().Values.ToList();
            var resourceFolders = state.Set.GetEntityMap<ResourceFolderRelation>().Values.ToList();
            var sortOrder = state.UiResources.DefaultResourceSortOrder;

            // Each lookup is built on its own task, and LookupData holds the tasks, so building
            // the cache does not wait for them.
            var lookupData = new LookupData(
                Task.FromResult(sortOrder),
                Task.Run(() => relations.ToLookup(x => x.ParentId)),
                Task.Run(() => relations.ToLookup(x => x.ChildId)),
                Task.Run(() => permissions.ToLookup(x => x.RecipientId)),
                Task.Run(() => permissions.ToLookup(x => x.ResourceId)),
                Task.Run(() => userFolders.ToLookup(x => x.UserId)),
                Task.Run(() => userFolders.ToLookup(x => x.FolderId)),
                Task.Run(() => resourceFolders.ToLookup(x => x.ResourceId)));

            // These are the cache's own maps, not copies.
            var maps = state.Set.ToDictionary(x => x.Key, x => (IReadOnlyEntityMap)x.Value);
            return new DbCache(databaseType, maps, lookupData);
        }
    }
}
