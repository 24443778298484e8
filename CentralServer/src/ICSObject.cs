using System;

namespace CentralServer
{
    /// <summary>
    /// An object the central server stores: identified by its kind and id, held in one database.
    /// </summary>
    public interface ICSObject : ICloneable
    {
        int Id { get; set; }

        CSObjectTypes ObjectType { get; }

        DatabaseType DatabaseType { get; set; }

        bool IsSystemObject { get; }

        /// <summary>
        /// Whether the object stands for one the server removed.
        /// </summary>
        bool IsDeleted { get; }

        ObjectId ObjectId { get; }

        /// <summary>
        /// Walks the object's stored values through the accessor, which may read or replace each.
        /// </summary>
        void AccessToData(IObjectDataAccessor DataAccessor);

        byte[] SerializeToByteArray();

        /// <summary>
        /// Id of the resource this object hangs under, 0 when it has none.
        /// </summary>
        int GetParentResourceId();
    }

    /// <summary>
    /// A node of the resource graph.
    /// </summary>
    public interface IResource : ICSObject
    {
        string Title { get; set; }

        ResourceType Type { get; }

        /// <summary>
        /// The folder the resource is filed in.
        /// </summary>
        int FolderId { get; set; }
    }

    /// <summary>
    /// Visitor for <see cref="ICSObject.AccessToData"/>: receives each stored value and returns the
    /// value to keep.
    /// </summary>
    public interface IObjectDataAccessor
    {
        object Access(string name, Type type, object value);
    }

    /// <summary>
    /// A client-side stand-in object shown in place of a real one (for example the "default"
    /// choice of a picker).
    /// </summary>
    public interface ICsObjectSurrogate
    {
        bool IsDefault { get; }

        /// <summary>
        /// Whether a default choice still shows its kind's icon.
        /// </summary>
        bool ShowIcon { get; }
    }

    /// <summary>
    /// Kind and id of an object, usable as a key across kinds.
    /// </summary>
    [Serializable]
    public struct ObjectId : IEquatable<ObjectId>, IComparable<ObjectId>
    {
        public ObjectId(CSObjectTypes objectType, int id)
        {
            ObjectType = objectType;
            Id = id;
        }

        public CSObjectTypes ObjectType { get; }

        public int Id { get; }

        public bool Equals(ObjectId other) => ObjectType == other.ObjectType && Id == other.Id;

        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);

        public override int GetHashCode() => ((int)ObjectType * 397) ^ Id;

        public int CompareTo(ObjectId other)
        {
            var c = ObjectType.CompareTo(other.ObjectType);
            return c != 0 ? c : Id.CompareTo(other.Id);
        }

        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);

        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);

        public override string ToString() => ObjectType + ":" + Id;
    }

    /// <summary>
    /// Well-known ids of objects the server creates itself.
    /// </summary>
    public static class SystemId
    {
        /// <summary>
        /// Ids from 1 up to this value belong to objects the server owns.
        /// </summary>
        public const int LastSystemObjectId = 1000;

        public const int RootFolder = 2;
        public const int RecordingConfigContinuousRecording = 10;
    }

    /// <summary>
    /// Names the <see cref="CSObjectTypes"/> member an entity class stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CsObjectTypeAttribute : Attribute
    {
        public CsObjectTypeAttribute(CSObjectTypes objectType)
        {
            ObjectType = objectType;
        }

        public CSObjectTypes ObjectType { get; }
    }
}
