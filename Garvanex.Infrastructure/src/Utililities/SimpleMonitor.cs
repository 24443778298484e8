using System;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// A re-entrant "busy" flag: Use() marks a piece of work as running until the returned object
    /// is disposed. Released is raised when the outermost use ends.
    /// </summary>
    public class SimpleMonitor
    {
        private int _count;

        public bool IsBusy => _count > 0;

        public event EventHandler Released;

        public IDisposable Use()
        {
            _count++;
            return new Usage(this);
        }

        private void Release()
        {
            if (--_count == 0)
            {
                Released?.Invoke(this, EventArgs.Empty);
            }
        }

        private sealed class Usage : IDisposable
        {
            private SimpleMonitor _owner;

            public Usage(SimpleMonitor owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                _owner?.Release();
                _owner = null;
            }
        }
    }
}
