using System;
using System.ComponentModel;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Holds the ListChanged events of a binding list for as long as any of its uses is open.
    /// When the last use ends the events are switched back on, the list raises one reset notice
    /// (when asked to update) and <see cref="Released"/> is raised.
    /// </summary>
    public class BindingListMonitor<T>
    {
        private readonly bool _update;
        private readonly bool _raisedBefore;
        private int _useCount;

        public BindingListMonitor(BindingList<T> bindingList, bool update)
        {
            BindingList = bindingList ?? throw new ArgumentNullException(nameof(bindingList));
            _update = update;
            _raisedBefore = bindingList.RaiseListChangedEvents;
        }

        public event EventHandler Released;

        public BindingList<T> BindingList { get; }

        public int UseCount => _useCount;

        /// <summary>
        /// Opens a use; disposing the returned object closes it (once).
        /// </summary>
        public IDisposable Use()
        {
            if (_useCount++ == 0)
                BindingList.RaiseListChangedEvents = false;

            return new MonitorUse(this);
        }

        private void EndUse()
        {
            if (--_useCount > 0)
                return;

            BindingList.RaiseListChangedEvents = _raisedBefore;
            if (_update && _raisedBefore)
                BindingList.ResetBindings();

            Released?.Invoke(this, EventArgs.Empty);
        }

        private sealed class MonitorUse : IDisposable
        {
            private BindingListMonitor<T> _monitor;

            public MonitorUse(BindingListMonitor<T> monitor)
            {
                _monitor = monitor;
            }

            public void Dispose()
            {
                var monitor = _monitor;
                _monitor = null;
                monitor?.EndUse();
            }
        }
    }
}
