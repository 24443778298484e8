/*
 * Bundles one database kind with its per-type read-only entity maps and its lookup data. All three
 * are set in the constructor, though the dictionary itself stays mutable.
 */
using System;
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Data
{
    public class DbCache
    {
        public DbCache(DatabaseType databaseType, Dictionary<Type, IReadOnlyEntityMap> cache, LookupData lookupData)
        {
            DatabaseType = databaseType;
            Cache = cache;
            LookupData = lookupData;
        }

        public DatabaseType DatabaseType { get; }
        public Dictionary<Type, IReadOnlyEntityMap> Cache { get; }

        public LookupData LookupData { get; }
    }
}
