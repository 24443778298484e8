using System;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D
{
    /// <summary>
    /// Base for controllers that publish an immutable scene snapshot for rendering: edits happen
    /// under the monitor, readers take the latest snapshot via GetBuffer. Controller&lt;T&gt; adds
    /// the typed data and the client area on top of it.
    /// </summary>
    public abstract class Controller : IController, IDisposable
    {
        private readonly SynchronizedMonitor _monitor;
        private readonly object _bufferLock = new object();
        private ISceneData _frame;

        protected Controller()
        {
            RaiseUpdated = true;
            _monitor = new SynchronizedMonitor();
            // The monitor fires Updated after an update is requested, so the snapshot is rebuilt
            // from outside any edit in progress.
            _monitor.Updated += delegate { UpdateBuffer(); };
        }

        protected bool _raiseUpdated;

        public bool RaiseUpdated
        {
            get { return _raiseUpdated; }
            set { _raiseUpdated = value; }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second Dispose returns at once, so Dispose(bool) runs at most once.
        /// </summary>
        public virtual void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Enters the monitor for writing; the snapshot is rebuilt when the outermost entry ends.
        /// </summary>
        public IDisposable Lock()
        {
            return LockWrite();
        }

        public void RequestUpdate()
        {
            _monitor.RequestUpdate();
        }

        /// <summary>
        /// The separate buffer lock lets a renderer fetch the last snapshot without waiting on the
        /// read/write monitor.
        /// </summary>
        public ISceneData GetBuffer()
        {
            lock (_bufferLock)
            {
                return _frame;
            }
        }

        public IDisposable LockWrite(bool checkReentrancy = false)
        {
            return _monitor.Enter(true, checkReentrancy);
        }

        /// <summary>
        /// Runs BeforeUpdate under the write lock; leaving the write lock publishes a new snapshot.
        /// </summary>
        public void Update()
        {
            using (LockWrite())
            {
                BeforeUpdate();
            }
        }

        /// <summary>
        /// Requests a new snapshot when BeforeUpdate reports a change or force is set.
        /// </summary>
        public void Update(bool force)
        {
            using (LockRead())
            {
                if (BeforeUpdate() || force)
                {
                    _monitor.RequestUpdate();
                }
            }
        }

        public event EventHandler Updated;

        protected virtual bool BeforeUpdate()
        {
            return false;
        }

        protected abstract ISceneData GetSceneBuffer();

        protected virtual void Dispose(bool isDisposing)
        {
        }

        protected IDisposable LockRead(bool checkReentrancy = false)
        {
            return _monitor.Enter(false, checkReentrancy);
        }

        /// <summary>
        /// Notifications arriving after Dispose are dropped, so no subscriber sees a disposed
        /// controller.
        /// </summary>
        protected virtual void OnUpdated()
        {
            if (IsDisposed)
            {
                return;
            }
            EventHandler h = Updated;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        private void UpdateBuffer()
        {
            // The snapshot is built before taking the buffer lock so the lock is held only for the
            // reference swap.
            ISceneData result = GetSceneBuffer();
            lock (_bufferLock)
            {
                _frame = result;
            }
            // Host code can turn RaiseUpdated off to swap buffers silently, for example during
            // batched edits.
            if (RaiseUpdated)
            {
                OnUpdated();
            }
        }

        ~Controller()
        {
            Dispose(false);
        }
    }
}
