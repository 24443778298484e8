using System.Windows.Forms;

namespace Garvanex.Shell
{
    public static class ControlFocusExtensions
    {
        /// <summary>
        ///     The innermost focused control inside the given one (following the active control of nested
        ///     containers), or null when nothing inside it has focus.
        /// </summary>
        public static Control FindFocusedControl(this Control control)
        {
            while (control != null)
            {
                if (control is ContainerControl container && container.ActiveControl != null && container.ActiveControl != control)
                {
                    control = container.ActiveControl;
                    continue;
                }

                return control.Focused ? control : null;
            }

            return null;
        }

        /// <summary>
        ///     Whether the control is the given parent or lies inside it.
        /// </summary>
        public static bool IsChildControl(this Control control, Control parent)
        {
            for (var current = control; current != null; current = current.Parent)
            {
                if (current == parent)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
