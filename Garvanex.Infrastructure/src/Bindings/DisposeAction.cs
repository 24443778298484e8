using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Runs an action once when disposed; used to undo a subscription together with the bindings.
    /// </summary>
    public sealed class DisposeAction : IDisposable
    {
        private Action _action;

        public DisposeAction(Action action)
        {
            _action = action;
        }

        public void Dispose()
        {
            var action = _action;
            _action = null;
            action?.Invoke();
        }
    }
}
