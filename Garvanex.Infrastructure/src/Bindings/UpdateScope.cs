using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Holds the refreshes of a target for the length of a using block; the target refreshes
    /// once at the end.
    /// </summary>
    public sealed class UpdateScope : IDisposable
    {
        public enum Mode
        {
            /// <summary>The target refreshes at the end of the scope whatever happened inside.</summary>
            Always,

            /// <summary>The target refreshes at the end only when a refresh was asked for inside.</summary>
            Grouped
        }

        private ISupportUpdate _target;
        private readonly Mode _mode;

        public UpdateScope(ISupportUpdate target, Mode mode = Mode.Always)
        {
            _target = target ?? throw new ArgumentNullException(nameof(target));
            _mode = mode;
            _target.SuspendUpdates();
        }

        public void Dispose()
        {
            var target = _target;
            _target = null;
            target?.ResumeUpdates(_mode == Mode.Always);
        }
    }
}
