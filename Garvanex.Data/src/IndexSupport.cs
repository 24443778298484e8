using System;
using System.Linq.Expressions;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// Untyped face of <see cref="Index{TKey,TValue}"/>.
    /// </summary>
    public interface IIndex
    {
        void Remove(object key);

        void Add(object key, object value);

        void AddOrUpdate(object key, object value);

        int CountByValue(object value);

        object[] GetKeys(object value);
    }

    /// <summary>
    /// Describes an index over one key property of an entity class.
    /// </summary>
    public interface IIndexInfo
    {
        string Name { get; }

        object GetValue(object item);

        IIndex Create();
    }

    public class IndexInfo<TTable, TKey> : IIndexInfo
    {
        public string Name { get; set; }

        public Func<TTable, TKey> ValueGetter { get; set; }

        public Func<IIndex> CreateIndex { get; set; }

        public object GetValue(object item) => ValueGetter((TTable)item);

        public IIndex Create() => CreateIndex();
    }

    /// <summary>
    /// Reads one property of an object without knowing its class at compile time.
    /// </summary>
    public interface IPropertyWrapper
    {
        object Get(object obj);
    }

    public class PropertyWrapper<TTable, TKey> : IPropertyWrapper
    {
        private readonly Func<TTable, TKey> _getter;

        public PropertyWrapper(Expression<Func<TTable, TKey>> propertyLambda)
        {
            _getter = propertyLambda.Compile();
        }

        public TKey Get(TTable obj) => _getter(obj);

        public object Get(object obj) => _getter((TTable)obj);
    }

    /// <summary>
    /// Kind and id of an object, ordered by kind then id.
    /// </summary>
    public readonly struct CsId : IComparable<CsId>, IEquatable<CsId>
    {
        public CsId(ICSObject csObject)
        {
            ObjectType = csObject.ObjectType;
            Id = csObject.Id;
        }

        public CSObjectTypes ObjectType { get; }

        public int Id { get; }

        public int CompareTo(CsId other)
        {
            var c = ObjectType.CompareTo(other.ObjectType);
            return c != 0 ? c : Id.CompareTo(other.Id);
        }

        public bool Equals(CsId other) => ObjectType == other.ObjectType && Id == other.Id;

        public override bool Equals(object obj) => obj is CsId other && Equals(other);

        public override int GetHashCode() => ((int)ObjectType * 397) ^ Id;
    }
}
