using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using CentralServer;

namespace Garvanex.Data.Local
{
    /// <summary>
    /// A row of a data set (for example a grid item) that stands for one server object.
    /// </summary>
    public interface ICsObjectRow
    {
        ICSObject CsObject { get; }
    }

    public interface ICsObjectRow<out T> : ICsObjectRow where T : ICSObject
    {
        new T CsObject { get; }
    }

    /// <summary>
    /// The plain row of an object read from the server.
    /// </summary>
    public class CsObjectRow<T> : ICsObjectRow<T> where T : ICSObject
    {
        public CsObjectRow(T csObject)
        {
            CsObject = csObject;
        }

        public T CsObject { get; }

        ICSObject ICsObjectRow.CsObject => CsObject;
    }

    /// <summary>
    /// A set of server objects held on the client: a snapshot read from the session, or the objects
    /// a wizard builds before it saves them. Besides the entity maps, the objects of each class are
    /// offered as a collection of rows; rows added to or removed from a collection add or remove
    /// their objects in the maps.
    /// </summary>
    public class CsObjectDataSet : IReadOnlyEntitySet
    {
        private readonly Dictionary<Type, IList> _rows = new Dictionary<Type, IList>();

        public CsObjectDataSet()
            : this(new EntitySet())
        {
        }

        public CsObjectDataSet(EntitySet entitySet)
        {
            EntitySet = entitySet;
        }

        public EntitySet EntitySet { get; }

        public ObservableCollection<ICsObjectRow<Server>> Servers => GetRows<Server>();

        public ObservableCollection<ICsObjectRow<User>> Users => GetRows<User>();

        public ObservableCollection<ICsObjectRow<UserGroup>> UserGroups => GetRows<UserGroup>();

        public ObservableCollection<ICsObjectRow<Organization>> Organizations => GetRows<Organization>();

        public ObservableCollection<ICsObjectRow<EventActionRule>> EventActionRules => GetRows<EventActionRule>();

        /// <summary>
        /// The rows of the objects of class <typeparamref name="T"/>; the first call makes them from
        /// the objects in the set.
        /// </summary>
        public ObservableCollection<ICsObjectRow<T>> GetRows<T>() where T : ICSObject
        {
            if (_rows.TryGetValue(typeof(T), out var existing))
                return (ObservableCollection<ICsObjectRow<T>>)existing;
            var map = EntitySet[typeof(T)];
            var rows = new ObservableCollection<ICsObjectRow<T>>(map.Objects.Cast<T>().Select(x => (ICsObjectRow<T>)new CsObjectRow<T>(x)));
            rows.CollectionChanged += (sender, e) => OnRowsChanged(map, e);
            _rows.Add(typeof(T), rows);
            return rows;
        }

        /// <summary>
        /// Every row, of every class made into rows so far, that is a <typeparamref name="TRow"/>.
        /// </summary>
        public IEnumerable<TRow> GetCollection<TRow>()
        {
            return _rows.Values.SelectMany(x => x.OfType<TRow>()).ToList();
        }

        private static void OnRowsChanged(IEntityMap map, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                map.Clear();
                return;
            }
            foreach (var row in e.OldItems?.OfType<ICsObjectRow>() ?? Enumerable.Empty<ICsObjectRow>())
                map.RemoveObject(row.CsObject.Id);
            foreach (var row in e.NewItems?.OfType<ICsObjectRow>() ?? Enumerable.Empty<ICsObjectRow>())
                map.AddObject(row.CsObject.Id, row.CsObject);
        }

        public IReadOnlyEntityMap<T> GetReadOnlyEntityMap<T>() where T : ICSObject => EntitySet.GetReadOnlyEntityMap<T>();

        public IEnumerable<T> GetCsObjects<T>() where T : ICSObject => EntitySet.GetCsObjects<T>();

        public bool TryGetItem(Type type, object key, out object item) => EntitySet.TryGetItem(type, key, out item);
    }
}
