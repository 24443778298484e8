using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Utililities
{
    public static class ControlQueries
    {
        /// <summary>
        /// Every control below the given one (depth first) that matches; none for a null control.
        /// </summary>
        public static IEnumerable<Control> QueryControls(this Control control, Func<Control, bool> predicate)
        {
            if (control == null)
                yield break;

            foreach (Control child in control.Controls)
            {
                if (predicate(child))
                    yield return child;

                foreach (var descendant in child.QueryControls(predicate))
                    yield return descendant;
            }
        }
    }
}
