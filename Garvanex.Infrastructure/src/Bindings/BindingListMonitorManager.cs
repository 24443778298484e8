/*
 * Keeps one monitor per BindingList instance, matched by reference, in a static list for each T.
 * Callers get monitor.Use() from an existing or new monitor. When a monitor raises Released, it is
 * removed and unsubscribed under the same lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Garvanex.Infrastructure.Bindings
{
    public static class BindingListMonitorManager<T>
    {
        private static readonly IList<BindingListMonitor<T>> Monitors = new List<BindingListMonitor<T>>();

        public static IDisposable SuspendListChangedEvents(BindingList<T> target, bool update = true)
        {
            lock (Monitors)
            {
                var monitor = Monitors.FirstOrDefault(x => ReferenceEquals(x.BindingList, target));
                if (monitor == null)
                {
                    // The update flag is only used here, so a later call for a list that already
                    // has a monitor keeps the first call's flag.
                    monitor = new BindingListMonitor<T>(target, update);
                    monitor.Released += monitor_Released;
                    Monitors.Add(monitor);
                }
                return monitor.Use();
            }
        }

        private static void monitor_Released(object sender, System.EventArgs e)
        {
            lock (Monitors)
            {
                var monitor = (BindingListMonitor<T>) sender;
                Monitors.Remove(monitor);
                monitor.Released -= monitor_Released;
            }
        }
    }
}
