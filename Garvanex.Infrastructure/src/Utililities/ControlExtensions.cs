using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Utililities.Controls
{
    public static class ControlExtensions
    {
        private const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// Holds the layout of the control until the returned scope is disposed; with
        /// <paramref name="performLayout"/> the layout runs then.
        /// </summary>
        public static IDisposable NoLayout(this Control control, bool performLayout = true)
        {
            control.SuspendLayout();
            return new Scope(() => control.ResumeLayout(performLayout));
        }

        /// <summary>
        /// Stops the control from painting until the returned scope is disposed, then repaints it.
        /// </summary>
        public static IDisposable NoRedraw(this Control control)
        {
            if (!control.IsHandleCreated || Type.GetType("Mono.Runtime") != null)
                return NoLayout(control);

            SendMessage(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            return new Scope(() =>
            {
                if (control.IsDisposed)
                    return;
                SendMessage(control.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                control.Invalidate(true);
            });
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private sealed class Scope : IDisposable
        {
            private Action _end;

            public Scope(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                var end = _end;
                _end = null;
                end?.Invoke();
            }
        }
    }
}
