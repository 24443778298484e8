/*
 * Brackets a batch of changes on an ISupportUpdate target: the constructor suspends its updates at
 * once and disposal resumes them, so a using block pairs the two calls.
 */
using Garvanex.Infrastructure.Bindings;
using System;
using System.Diagnostics;

namespace Garvanex.Infrastructure.Utililities
{
    public class UpdateManager : IDisposable
    {
        public enum UpdateMode
        {
            Default,
            Auto,
            Always,
            None
        }

        private readonly ISupportUpdate _target;
        private readonly UpdateMode _updateMode;
        private bool _isDisposed;

        public UpdateManager(ISupportUpdate target, UpdateMode updateMode = UpdateMode.Default)
        {
            Trace.Assert(target != null);

            _target = target;
            _updateMode = updateMode;
            _target.SuspendUpdates();
        }

        /// <summary>
        /// Explicit implementation, reachable only through IDisposable, as a using statement does.
        /// </summary>
        void IDisposable.Dispose()
        {
            // A second dispose returns here, so one manager never resumes the target twice.
            if (_isDisposed)
                return;

            _isDisposed = true;

            // Default, Auto and Always all pass true to ResumeUpdates; only None passes false.
            switch (_updateMode)
            {
                case UpdateMode.Default:
                case UpdateMode.Auto:
                case UpdateMode.Always:
                    _target.ResumeUpdates(true);
                    break;
                case UpdateMode.None:
                    _target.ResumeUpdates(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
