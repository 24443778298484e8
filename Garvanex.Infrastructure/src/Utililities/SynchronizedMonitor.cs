using System;
using System.Threading;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// A reentrant lock around shared scene data that turns changes into one Updated event: a
    /// write entry, or a RequestUpdate call, marks the data changed, and Updated is raised once
    /// the outermost entry is released, outside the lock.
    /// </summary>
    public class SynchronizedMonitor
    {
        private readonly object _sync = new object();
        private int _depth;
        private bool _updateRequested;

        public event EventHandler Updated;

        /// <summary>
        /// Enters for writing.
        /// </summary>
        public IDisposable Enter()
        {
            return Enter(true, false);
        }

        /// <summary>
        /// With checkReentrancy set, entering again on a thread that already holds the monitor
        /// throws instead of nesting.
        /// </summary>
        public IDisposable Enter(bool write, bool checkReentrancy)
        {
            if (checkReentrancy && Monitor.IsEntered(_sync))
            {
                throw new InvalidOperationException("The monitor is already entered on this thread.");
            }

            Monitor.Enter(_sync);
            _depth++;
            if (write)
            {
                _updateRequested = true;
            }
            return new Entry(this);
        }

        /// <summary>
        /// Marks the data changed; outside any entry the Updated event is raised at once.
        /// </summary>
        public void RequestUpdate()
        {
            using (Enter(false, false))
            {
                _updateRequested = true;
            }
        }

        private void Exit()
        {
            var raise = false;
            _depth--;
            if (_depth == 0 && _updateRequested)
            {
                _updateRequested = false;
                raise = true;
            }
            Monitor.Exit(_sync);

            if (raise)
            {
                Updated?.Invoke(this, EventArgs.Empty);
            }
        }

        private sealed class Entry : IDisposable
        {
            private SynchronizedMonitor _owner;

            public Entry(SynchronizedMonitor owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                // A second Dispose of the same entry does not release the monitor again.
                var owner = Interlocked.Exchange(ref _owner, null);
                owner?.Exit();
            }
        }
    }
}
