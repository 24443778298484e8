using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Something that filters what it shows by a search text.
    /// </summary>
    public interface ISearchable
    {
        void Search(string criteria);
    }

    /// <summary>
    /// A list view model with a current item.
    /// </summary>
    public interface ICurrent
    {
        event EventHandler CurrentChanged;

        object Current { get; set; }
    }

    /// <summary>
    /// A list view model whose selection can be read and set.
    /// </summary>
    public interface ISelectItems
    {
        event EventHandler SelectedItemsChanged;

        IList GetSelectedItems();

        void SetSelectedItems(IList items);
    }

    public interface ISelectItems<T> : ISelectItems
    {
        new IList<T> GetSelectedItems();

        void SetSelectedItems(IList<T> items);
    }

    /// <summary>
    /// A list view model that reports the items it deleted.
    /// </summary>
    public interface IDeleteItems
    {
        event EventHandler<DeleteEventArgs> Deleted;
    }

    public class DeleteEventArgs : EventArgs
    {
        public DeleteEventArgs(IList items)
        {
            Items = items;
        }

        public IList Items { get; }
    }

    /// <summary>
    /// Observable collection whose Clear reports every removed item, so handlers attached to the
    /// items can be detached (a reset notice names no items).
    /// </summary>
    public class NonResetableObservableCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            for (var i = Count - 1; i >= 0; i--)
                RemoveAt(i);
        }
    }

    /// <summary>
    /// Binding list for the interface: list changes made on another thread are announced on the
    /// thread that created the list.
    /// </summary>
    public class UiBindingList<T> : BindingList<T>
    {
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public UiBindingList()
        {
        }

        public UiBindingList(IList<T> items)
            : base(items)
        {
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (_synchronizationContext == null || SynchronizationContext.Current == _synchronizationContext)
                base.OnListChanged(e);
            else
                _synchronizationContext.Send(_ => base.OnListChanged(e), null);
        }
    }

    /// <summary>
    /// Services registered by type; an object registered without a type answers for its own
    /// type, its base types and its interfaces.
    /// </summary>
    public class ServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void RegisterService(Type serviceType, object service)
        {
            _services[serviceType] = service;
        }

        public void RegisterService(object service)
        {
            for (var type = service.GetType(); type != null && type != typeof(object); type = type.BaseType)
                _services[type] = service;
            foreach (var type in service.GetType().GetInterfaces())
                _services[type] = service;
        }

        public void UnregisterService(Type serviceType)
        {
            _services.Remove(serviceType);
        }

        public object GetService(Type serviceType)
        {
            return _services.TryGetValue(serviceType, out var service) ? service : null;
        }
    }
}

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A view that handles keys forwarded from the window that hosts it.
    /// </summary>
    public interface IInputEventPerformer
    {
        bool CanPerformOnKeyDown(System.Windows.Forms.KeyEventArgs e);

        void PerformOnKeyDown(System.Windows.Forms.KeyEventArgs e);
    }
}
