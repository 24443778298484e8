using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// Helpers for bound lists and bound controls.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Holds the ListChanged events of the list until the returned scope is disposed; nested
        /// calls share one hold, and the last one ends it (with one reset notice when
        /// <paramref name="isOn"/> was given to the first).
        /// </summary>
        public static IDisposable SuspendListChangedEvents<T>(this BindingList<T> list, bool isOn = true)
        {
            return BindingListMonitorManager<T>.SuspendListChangedEvents(list, isOn);
        }

        /// <summary>
        /// Replaces the content of the list with the items, with one reset notice.
        /// </summary>
        public static void Reset<T>(this BindingList<T> list, IEnumerable<T> items)
        {
            using (list.SuspendListChangedEvents())
            {
                list.Clear();
                foreach (var item in items)
                    list.Add(item);
            }
        }

        /// <summary>
        /// Adds the items with one reset notice.
        /// </summary>
        public static void AddRange<T>(this BindingList<T> list, IEnumerable<T> items)
        {
            using (list.SuspendListChangedEvents())
            {
                foreach (var item in items)
                    list.Add(item);
            }
        }

        /// <summary>
        /// The number in the text (leading and trailing blanks allowed), or the fallback.
        /// </summary>
        public static int ParseInt(object value, int fallback)
        {
            if (value is int number)
                return number;

            return int.TryParse(Convert.ToString(value)?.Trim(), out var parsed) ? parsed : fallback;
        }

        /// <summary>
        /// The nearest parent of the control that matches, or null.
        /// </summary>
        public static Control FindParent(Control control, Func<Control, bool> predicate)
        {
            for (var parent = control?.Parent; parent != null; parent = parent.Parent)
            {
                if (predicate(parent))
                    return parent;
            }

            return null;
        }

        /// <summary>
        /// True when the focused control of the form is its cancel button, so validation of the
        /// control being left can be skipped.
        /// </summary>
        public static bool IsCancelButtonFocused(Form form)
        {
            if (form?.CancelButton is Control cancel)
                return cancel.Focused || cancel.ContainsFocus;

            return false;
        }
    }
}
