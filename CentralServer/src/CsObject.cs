/*
 * Gives every stored entity an id, a database, a kind and common operations, and keeps the map
 * between entity classes and kinds. CsObjectTypeMap scans this assembly once, in its static
 * constructor, for classes marked with CsObjectTypeAttribute. CsObject.ObjectType asks the map for
 * the kind of the running class, and AccessToData asks it for the cached list of stored
 * properties. All map lookups share one lock, since the kind and property caches grow on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace CentralServer
{
    /// <summary>
    /// Base of the stored entity classes: id, database, kind from <see cref="CsObjectTypeAttribute"/>,
    /// copying, data access and binary form.
    /// </summary>
    [Serializable]
    public abstract class CsObject : ICSObject
    {
        public int Id { get; set; }

        public DatabaseType DatabaseType { get; set; }

        public virtual CSObjectTypes ObjectType => CsObjectTypeMap.GetCsObjectType(GetType());

        /// <summary>
        /// Ids from 1 to SystemId.LastSystemObjectId are system objects; 0 and negative ids never
        /// are.
        /// </summary>
        public virtual bool IsSystemObject => Id > 0 && Id <= SystemId.LastSystemObjectId;

        public bool IsDeleted { get; set; }

        public ObjectId ObjectId => new ObjectId(ObjectType, Id);

        public virtual object Clone()
        {
            // A shallow copy: arrays, lists and other reference members are shared with the
            // original, so changing one in place changes both.
            return MemberwiseClone();
        }

        public void AccessToData(IObjectDataAccessor DataAccessor)
        {
            foreach (var property in CsObjectTypeMap.GetDataProperties(GetType()))
            {
                // The accessor gets each property's name, type and current value, and its result
                // is always written back, so an accessor that only reads must return the value it
                // was given.
                var value = DataAccessor.Access(property.Name, property.PropertyType, property.GetValue(this));
                property.SetValue(this, value);
            }
        }

        public byte[] SerializeToByteArray()
        {
            using (var stream = new MemoryStream())
            {
                // Every object the entity refers to must be serializable too, or BinaryFormatter
                // throws.
                new BinaryFormatter().Serialize(stream, this);
                return stream.ToArray();
            }
        }

        public static ICSObject DeserializeFromByteArray(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                // Throws InvalidCastException when the bytes hold an object that is not an
                // ICSObject.
                return (ICSObject)new BinaryFormatter().Deserialize(stream);
            }
        }

        public virtual int GetParentResourceId()
        {
            // Returns 0 here; the child record classes override it to return the id of their
            // owner.
            return 0;
        }

        public override string ToString()
        {
            return ObjectType + " " + Id;
        }
    }

    /// <summary>
    /// Maps entity classes to their <see cref="CSObjectTypes"/> and back.
    /// </summary>
    public static class CsObjectTypeMap
    {
        private static readonly Dictionary<Type, CSObjectTypes> _byType = new Dictionary<Type, CSObjectTypes>();
        private static readonly Dictionary<CSObjectTypes, Type> _byObjectType = new Dictionary<CSObjectTypes, Type>();
        private static readonly Dictionary<Type, PropertyInfo[]> _properties = new Dictionary<Type, PropertyInfo[]>();
        private static readonly object _lock = new object();

        static CsObjectTypeMap()
        {
            foreach (var type in typeof(CsObject).Assembly.GetTypes())
            {
                // With inherit false, only a class's own attribute counts here; subclasses without
                // one are resolved later by GetCsObjectType.
                var attribute = type.GetCustomAttribute<CsObjectTypeAttribute>(false);
                if (attribute == null)
                    continue;
                _byType[type] = attribute.ObjectType;
                // When two classes carry the same kind, the reverse lookup keeps whichever one
                // GetTypes lists first.
                if (!_byObjectType.ContainsKey(attribute.ObjectType))
                    _byObjectType[attribute.ObjectType] = type;
            }
        }

        /// <summary>
        /// The kind of a class; a class without its own attribute takes its nearest base's.
        /// </summary>
        public static CSObjectTypes GetCsObjectType(Type type)
        {
            lock (_lock)
            {
                if (_byType.TryGetValue(type, out var objectType))
                    return objectType;
                var result = CSObjectTypes.Unknown;
                // Walks up the base classes and caches the result for this class. A subclass of
                // Layout with no attribute of its own therefore reports Layout, and the walk runs
                // once per class.
                for (var t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (_byType.TryGetValue(t, out result))
                        break;
                }
                _byType[type] = result;
                return result;
            }
        }

        public static Type GetType(CSObjectTypes objectType)
        {
            lock (_lock)
            {
                return _byObjectType.TryGetValue(objectType, out var type) ? type : null;
            }
        }

        public static IEnumerable<CSObjectTypes> ObjectTypes
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy, so callers can enumerate it after the lock is released.
                    return _byObjectType.Keys.ToList();
                }
            }
        }

        /// <summary>
        /// The stored values of a class: its public read-write properties, less those that only
        /// give another name to a stored value (marked JsonIgnore).
        /// </summary>
        internal static PropertyInfo[] GetDataProperties(Type type)
        {
            lock (_lock)
            {
                if (!_properties.TryGetValue(type, out var properties))
                {
                    // Cached once per class. For a plain CsObject subclass this keeps Id,
                    // DatabaseType and IsDeleted, and drops get-only members such as ObjectType,
                    // IsSystemObject and ObjectId.
                    properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(Newtonsoft.Json.JsonIgnoreAttribute), true))
                        .ToArray();
                    _properties[type] = properties;
                }
                return properties;
            }
        }
    }
}
