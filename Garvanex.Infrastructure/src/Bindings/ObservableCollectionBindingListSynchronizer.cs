using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Keeps a binding list of rows (what a grid shows) in step with an observable collection of rows (what a data
    /// set keeps), both ways: each source row has one target row, the row itself when it is one, else one made from
    /// it by the target type's constructor that takes the source row. Rows added to or removed from either side are
    /// added to or removed from the other.
    /// </summary>
    public class ObservableCollectionBindingListSynchronizer<TSource, TTarget>
        where TTarget : TSource
    {
        private readonly ObservableCollection<TSource> _source;
        private readonly BindingList<TTarget> _target;
        // The target rows in their order, so a removal tells which row went.
        private readonly List<TTarget> _targetRows = new List<TTarget>();
        private readonly Dictionary<object, TTarget> _targetsBySource = new Dictionary<object, TTarget>();
        private bool _isSynchronizing;

        public ObservableCollectionBindingListSynchronizer(ObservableCollection<TSource> source, BindingList<TTarget> target)
        {
            _source = source;
            _target = target;
        }

        /// <summary>
        /// Fills the target with the rows of the source and follows both from now on.
        /// </summary>
        public void Start()
        {
            Synchronize(() =>
            {
                _target.Clear();
                foreach (var row in _source)
                    AddTarget(row);
            });
            _source.CollectionChanged += Source_CollectionChanged;
            _target.ListChanged += Target_ListChanged;
        }

        private void AddTarget(TSource row)
        {
            var target = row is TTarget item ? item : (TTarget)Activator.CreateInstance(typeof(TTarget), row);
            _targetsBySource[row] = target;
            _targetRows.Add(target);
            _target.Add(target);
        }

        private void RemoveTarget(TSource row)
        {
            if (!_targetsBySource.TryGetValue(row, out var target))
                return;

            _targetsBySource.Remove(row);
            _targetRows.Remove(target);
            _target.Remove(target);
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Synchronize(() =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    foreach (var row in _targetsBySource.Keys.Cast<TSource>().ToList())
                        RemoveTarget(row);
                    foreach (var row in _source)
                        AddTarget(row);
                    return;
                }

                foreach (var row in e.OldItems?.Cast<TSource>() ?? Enumerable.Empty<TSource>())
                    RemoveTarget(row);
                foreach (var row in e.NewItems?.Cast<TSource>() ?? Enumerable.Empty<TSource>())
                    AddTarget(row);
            });
        }

        private void Target_ListChanged(object sender, ListChangedEventArgs e)
        {
            Synchronize(() =>
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        var added = _target[e.NewIndex];
                        _targetRows.Insert(e.NewIndex, added);
                        _targetsBySource[added] = added;
                        _source.Add(added);
                        break;
                    case ListChangedType.ItemDeleted:
                        var removed = _targetRows[e.NewIndex];
                        _targetRows.RemoveAt(e.NewIndex);
                        var source = _targetsBySource.First(x => Equals(x.Value, removed)).Key;
                        _targetsBySource.Remove(source);
                        _source.Remove((TSource)source);
                        break;
                    case ListChangedType.Reset:
                        foreach (var row in _targetsBySource.Keys.Cast<TSource>().ToList())
                            _source.Remove(row);
                        _targetsBySource.Clear();
                        _targetRows.Clear();
                        foreach (var row in _target)
                        {
                            _targetRows.Add(row);
                            _targetsBySource[row] = row;
                            _source.Add(row);
                        }
                        break;
                }
            });
        }

        private void Synchronize(Action action)
        {
            if (_isSynchronizing)
                return;

            _isSynchronizing = true;
            try
            {
                action();
            }
            finally
            {
                _isSynchronizing = false;
            }
        }
    }
}
