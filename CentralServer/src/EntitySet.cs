/*
 * Keeps the central server's objects in memory, one id-keyed map per entity class, each map
 * stamped with the server version it was read at. EntitySet routes by class: its Type indexer
 * builds an EntityMap by reflection the first time a class is asked for. The CSObjectTypes indexer
 * and Synchronize first turn an object type into a class through CsObjectTypeMap.GetType. Server
 * answers reach the maps through Synchronize or EntityMap.Update, which rebuild, patch or only
 * fill a map. Callers that know the class only at run time use the non-generic interfaces, the
 * rest the generic ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CentralServer
{
    /// <summary>
    /// Non-generic face of an <see cref="EntityMap{T}"/>.
    /// </summary>
    public interface IReadOnlyEntityMap : IEnumerable
    {
        Type ItemType { get; }

        int Count { get; }

        /// <summary>
        /// Server version of the data held, -1 before anything was loaded.
        /// </summary>
        int Version { get; }

        bool TryGetObject(int id, out ICSObject item);

        IEnumerable<ICSObject> Objects { get; }
    }

    public interface IReadOnlyEntityMap<T> : IReadOnlyEntityMap, IReadOnlyDictionary<int, T> where T : ICSObject
    {
        /// <summary>
        /// Both base interfaces declare Count; redeclaring it here lets code holding this interface
        /// write Count without an ambiguity error.
        /// </summary>
        new int Count { get; }
    }

    /// <summary>
    /// Changeable non-generic face of an <see cref="EntityMap{T}"/>.
    /// </summary>
    public interface IEntityMap : IReadOnlyEntityMap
    {
        /// <summary>
        /// Redeclared with a setter so a writable map can be stamped with a version, while the
        /// read-only face keeps only the getter.
        /// </summary>
        new int Version { get; set; }

        void AddObject(int id, ICSObject item);

        bool RemoveObject(int id);

        void Clear();

        /// <summary>
        /// Applies what <paramref name="result"/> holds for <paramref name="objectType"/>: a full
        /// answer replaces the content, a partial one adds, replaces and removes; the version follows.
        /// </summary>
        void Update(CSObjectTypes objectType, ObjectResult result);

        IEntityMap CreateEmpty();
    }

    /// <summary>
    /// Objects of one class by id, with the server version they were read at.
    /// </summary>
    [Serializable]
    public class EntityMap<T> : IEntityMap, IReadOnlyEntityMap<T>, IDictionary<int, T> where T : ICSObject
    {
        private readonly Dictionary<int, T> _items = new Dictionary<int, T>();

        /// <summary>
        /// Stays -1 until Update or a caller sets it, so a new map or one from CreateEmpty reads as
        /// never loaded.
        /// </summary>
        public int Version { get; set; } = -1;

        public Type ItemType => typeof(T);

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public T this[int key]
        {
            get => _items[key];
            set => _items[key] = value;
        }

        public ICollection<int> Keys => _items.Keys;

        public ICollection<T> Values => _items.Values;

        IEnumerable<int> IReadOnlyDictionary<int, T>.Keys => _items.Keys;

        IEnumerable<T> IReadOnlyDictionary<int, T>.Values => _items.Values;

        /// <summary>
        /// A lazy view over the live values: changing the map while enumerating it makes the
        /// dictionary enumerator throw.
        /// </summary>
        public IEnumerable<ICSObject> Objects => _items.Values.Cast<ICSObject>();

        public void Add(int key, T value) => _items.Add(key, value);

        public void Add(KeyValuePair<int, T> item) => _items.Add(item.Key, item.Value);

        public bool ContainsKey(int key) => _items.ContainsKey(key);

        public bool Contains(KeyValuePair<int, T> item) => ((ICollection<KeyValuePair<int, T>>)_items).Contains(item);

        public bool Remove(int key) => _items.Remove(key);

        public bool Remove(KeyValuePair<int, T> item) => ((ICollection<KeyValuePair<int, T>>)_items).Remove(item);

        public bool TryGetValue(int key, out T value) => _items.TryGetValue(key, out value);

        public void CopyTo(KeyValuePair<int, T>[] array, int arrayIndex) => ((ICollection<KeyValuePair<int, T>>)_items).CopyTo(array, arrayIndex);

        public void Clear() => _items.Clear();

        public IEnumerator<KeyValuePair<int, T>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        public bool TryGetObject(int id, out ICSObject item)
        {
            if (_items.TryGetValue(id, out var value))
            {
                item = value;
                return true;
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Adds or replaces the entry; the cast throws InvalidCastException when item is not a T,
        /// so the caller must pick the map that matches the object's class.
        /// </summary>
        public void AddObject(int id, ICSObject item) => _items[id] = (T)item;

        public bool RemoveObject(int id) => _items.Remove(id);

        public void Update(CSObjectTypes objectType, ObjectResult result)
        {
            // A null result, or one without a part for objectType, changes nothing and keeps the
            // old version.
            if (result == null || !result.TryGetTypeResult(objectType, out var typeResult))
                return;
            // A full answer starts from empty, so objects the server no longer lists disappear.
            if (typeResult.IsFull)
                _items.Clear();
            // Deletions run before additions, so an id listed both as deleted and among the
            // objects ends up present. Example: map {1,2,3} at version 5, given a partial part
            // that deletes 2 and sends 3 and 4 at version 6, becomes {1,3,4} holding the new 3, at
            // version 6.
            foreach (var id in typeResult.DeletedIds)
                _items.Remove(id);
            // OfType drops objects of another class without error; each kept object is stored
            // under its own Id.
            foreach (var item in typeResult.Objects.OfType<T>())
                _items[item.Id] = item;
            Version = typeResult.Version;
        }

        public IEntityMap CreateEmpty() => new EntityMap<T>();
    }

    /// <summary>
    /// Read access to a set of entity maps, one per entity class.
    /// </summary>
    public interface IReadOnlyEntitySet
    {
        IReadOnlyEntityMap<T> GetReadOnlyEntityMap<T>() where T : ICSObject;

        IEnumerable<T> GetCsObjects<T>() where T : ICSObject;

        bool TryGetItem(Type type, object key, out object item);
    }

    /// <summary>
    /// Entity maps by entity class. An indexer or GetEntityMap call creates a missing map.
    /// </summary>
    [Serializable]
    public class EntitySet : IReadOnlyEntitySet, IEnumerable<KeyValuePair<Type, IEntityMap>>
    {
        private readonly Dictionary<Type, IEntityMap> _maps = new Dictionary<Type, IEntityMap>();

        public IEntityMap this[Type type]
        {
            get
            {
                if (!_maps.TryGetValue(type, out var map))
                {
                    // MakeGenericType throws when type does not meet the ICSObject constraint. The
                    // new map is stored so later look-ups share it, which means even a read
                    // through this indexer adds an empty map.
                    map = (IEntityMap)Activator.CreateInstance(typeof(EntityMap<>).MakeGenericType(type));
                    _maps.Add(type, map);
                }
                return map;
            }
        }

        /// <summary>
        /// An object type with no class in CsObjectTypeMap throws ArgumentOutOfRangeException
        /// instead of building a map for a null type.
        /// </summary>
        public IEntityMap this[CSObjectTypes objectType] => this[CsObjectTypeMap.GetType(objectType) ?? throw new ArgumentOutOfRangeException(nameof(objectType), objectType, null)];

        public IEnumerable<Type> Types => _maps.Keys;

        public IEnumerable<IEntityMap> Values => _maps.Values;

        public bool Contains(Type type) => _maps.ContainsKey(type);

        /// <summary>
        /// The cast always holds because maps enter _maps only through the Type indexer, which
        /// builds an EntityMap of exactly that type.
        /// </summary>
        public EntityMap<T> GetEntityMap<T>() where T : ICSObject => (EntityMap<T>)this[typeof(T)];

        /// <summary>
        /// Creates the map on a miss, unlike GetCsObjects and both TryGetItem methods, which leave
        /// the set unchanged.
        /// </summary>
        public IReadOnlyEntityMap<T> GetReadOnlyEntityMap<T>() where T : ICSObject => GetEntityMap<T>();

        public IEnumerable<T> GetCsObjects<T>() where T : ICSObject
        {
            return _maps.TryGetValue(typeof(T), out var map) ? map.Objects.Cast<T>() : Enumerable.Empty<T>();
        }

        public bool TryGetItem(Type type, object key, out object item)
        {
            item = null;
            if (key == null || !_maps.TryGetValue(type, out var map))
                return false;
            // The key may be an id, an object whose Id is used, or anything Convert.ToInt32
            // accepts, e.g. the string "42" or 42L. A key that cannot be converted throws rather
            // than returning false.
            int id;
            switch (key)
            {
                case int i:
                    id = i;
                    break;
                case ICSObject o:
                    id = o.Id;
                    break;
                default:
                    id = Convert.ToInt32(key);
                    break;
            }
            if (!map.TryGetObject(id, out var found))
                return false;
            item = found;
            return true;
        }

        public bool TryGetItem<T>(int id, out T item) where T : ICSObject
        {
            if (_maps.TryGetValue(typeof(T), out var map) && map.TryGetObject(id, out var found))
            {
                item = (T)found;
                return true;
            }
            item = default;
            return false;
        }

        public void Add(ICSObject item)
        {
            // Routes by the object's runtime class, so an instance of a derived class lands in
            // that class's map, not in its base's.
            this[item.GetType()].AddObject(item.Id, item);
        }

        /// <summary>
        /// Applies every type the result holds. With <paramref name="overwrite"/> false, objects
        /// already present are kept.
        /// </summary>
        public void Synchronize(ObjectResult result, bool overwrite)
        {
            foreach (var typeResult in result.TypeResults)
            {
                var type = CsObjectTypeMap.GetType(typeResult.ObjectType);
                if (type == null)
                    continue;
                var map = this[type];
                if (overwrite)
                {
                    // Hands over the whole result; Update finds this type's part again by
                    // ObjectType and applies full replacement, deletions and the version.
                    map.Update(typeResult.ObjectType, result);
                    continue;
                }
                // Without overwrite, only ids missing from the map are added; deletions, the full
                // flag and the version are ignored.
                foreach (var item in typeResult.Objects)
                {
                    if (!map.TryGetObject(item.Id, out _))
                        map.AddObject(item.Id, item);
                }
            }
        }

        public IEnumerator<KeyValuePair<Type, IEntityMap>> GetEnumerator() => _maps.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
