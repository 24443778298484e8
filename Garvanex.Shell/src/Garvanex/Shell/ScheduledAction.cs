using System;
using System.Collections.Generic;
using System.Threading;

namespace Garvanex.Shell
{
    /// <summary>
    ///     Runs work later on the UI thread, once however often it was asked for in the meantime.
    /// </summary>
    public static class ScheduledAction
    {
        private static readonly HashSet<Action> Pending = new HashSet<Action>();

        /// <summary>
        ///     Posts the action to the UI thread unless the same action (same method on the same object) is already
        ///     waiting; without a UI context it runs at once.
        /// </summary>
        public static void PostOnce(Action action)
        {
            var context = Globals.SynchronizationContext ?? SynchronizationContext.Current;
            if (context == null)
            {
                action();
                return;
            }

            lock (Pending)
            {
                if (!Pending.Add(action))
                {
                    return;
                }
            }

            context.Post(_ =>
            {
                lock (Pending)
                {
                    Pending.Remove(action);
                }

                action();
            }, null);
        }
    }
}
