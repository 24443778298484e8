/*
 * Scope object that calls SuspendUpdates on its target when it is constructed. On the first
 * Dispose it calls ResumeUpdates with the stored update flag. Dispose is implemented explicitly,
 * so it is reached through IDisposable, for example at the end of a using block.
 */
using System;
using System.Diagnostics;

namespace Garvanex.Infrastructure.Utililities
{
#region Preambula

    public class Updater : IDisposable
    {
        #region Constructors and Destructors

        public Updater(Garvanex.Infrastructure.Bindings.ISupportUpdate target, bool update)
        {
            Trace.Assert(target != null);

            _target = target;
            _update = update;

            _target.SuspendUpdates();
        }

        #endregion
#endregion
#region Fields

        private readonly Garvanex.Infrastructure.Bindings.ISupportUpdate _target;

#endregion
#region Methods

        void IDisposable.Dispose()
        {
            // The flag turns any repeat Dispose into a no-op, so ResumeUpdates runs at most once
            // for each instance.
            if (_isDisposed)
                return;
            _isDisposed = true;

            _target.ResumeUpdates(_update);
        }

#endregion
#region Fields

        private bool _isDisposed;

        private readonly bool _update;

#endregion
    }
}
