using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// One change of a mirrored list: its kind and the item it concerns (the removed item for
    /// <see cref="ListChangedType.ItemDeleted"/>; none for a reset).
    /// </summary>
    public class BindingListChangedEventArgs<T> : EventArgs
    {
        public BindingListChangedEventArgs(ListChangedType listChangedType, T item, int index)
        {
            ListChangedType = listChangedType;
            Item = item;
            Index = index;
        }

        public ListChangedType ListChangedType { get; }

        public T Item { get; }

        public int Index { get; }
    }

    /// <summary>
    /// Keeps a target list in step with a binding list, each source item converted to a target
    /// item, and tells what changed in the target. Because the target keeps its own items, a
    /// removal reports the item that went, which the binding list itself no longer has.
    /// </summary>
    public class BindingListSynchronizationManager<TSource, TTarget> : IDisposable
    {
        private readonly BindingList<TSource> _source;
        private readonly IList<TTarget> _target;
        private readonly Func<TSource, TTarget> _convert;
        private bool _started;

        public BindingListSynchronizationManager(BindingList<TSource> source, IList<TTarget> target, Func<TSource, TTarget> convert)
        {
            _source = source;
            _target = target;
            _convert = convert;
        }

        public event EventHandler<BindingListChangedEventArgs<TTarget>> TargetListChanged;

        protected IList<TTarget> Target => _target;

        /// <summary>
        /// Fills the target from the source and follows the source from now on.
        /// </summary>
        public void Start()
        {
            if (_started)
                return;

            _started = true;
            Refill();
            _source.ListChanged += Source_ListChanged;
        }

        public void Dispose()
        {
            if (!_started)
                return;

            _started = false;
            _source.ListChanged -= Source_ListChanged;
        }

        private void Refill()
        {
            _target.Clear();
            foreach (var item in _source)
                _target.Add(_convert(item));
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                {
                    var item = _convert(_source[e.NewIndex]);
                    _target.Insert(e.NewIndex, item);
                    OnTargetListChanged(ListChangedType.ItemAdded, item, e.NewIndex);
                    break;
                }
                case ListChangedType.ItemDeleted:
                {
                    var item = _target[e.NewIndex];
                    _target.RemoveAt(e.NewIndex);
                    OnTargetListChanged(ListChangedType.ItemDeleted, item, e.NewIndex);
                    break;
                }
                case ListChangedType.ItemChanged:
                {
                    var item = _convert(_source[e.NewIndex]);
                    _target[e.NewIndex] = item;
                    OnTargetListChanged(ListChangedType.ItemChanged, item, e.NewIndex);
                    break;
                }
                case ListChangedType.ItemMoved:
                {
                    var item = _target[e.OldIndex];
                    _target.RemoveAt(e.OldIndex);
                    _target.Insert(e.NewIndex, item);
                    OnTargetListChanged(ListChangedType.ItemMoved, item, e.NewIndex);
                    break;
                }
                case ListChangedType.Reset:
                    Refill();
                    OnTargetListChanged(ListChangedType.Reset, default(TTarget), -1);
                    break;
            }
        }

        private void OnTargetListChanged(ListChangedType type, TTarget item, int index)
        {
            TargetListChanged?.Invoke(this, new BindingListChangedEventArgs<TTarget>(type, item, index));
        }
    }

    /// <summary>
    /// A read-only copy of a binding list that follows it from its creation and tells each change
    /// with the item concerned.
    /// </summary>
    public class BindingListWrapper<T> : BindingListSynchronizationManager<T, T>, IReadOnlyList<T>
    {
        public BindingListWrapper(BindingList<T> source)
            : base(source, new List<T>(), x => x)
        {
            Start();
        }

        public int Count => Target.Count;

        public T this[int index] => Target[index];

        public IEnumerator<T> GetEnumerator() => Target.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
