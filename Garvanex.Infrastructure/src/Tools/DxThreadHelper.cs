using System;
using System.Linq;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Tools
{
    /// <summary>
    /// Runs work on the thread of the program's windows.
    /// </summary>
    public static class DxThreadHelper
    {
        /// <summary>
        /// Runs the action on the UI thread and waits for it; on that thread, or with no window
        /// open, it runs at once.
        /// </summary>
        public static void InvokeSync(Action action)
        {
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.IsHandleCreated && !x.IsDisposed);
            if (form != null && form.InvokeRequired)
                form.Invoke(action);
            else
                action();
        }
    }
}
