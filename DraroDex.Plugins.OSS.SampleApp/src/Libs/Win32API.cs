using System;
using System.Runtime.InteropServices;

namespace DraroDex.Plugins.OSS.SampleApp.Libs
{
    /// <summary>
    /// The user32 calls that HwndHostEx needs to take over the demo player's window: set its style
    /// and make it a child of the host window.
    /// </summary>
    public static class Win32API
    {
        public const int GWL_STYLE = -16;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLong32(HandleRef hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// SetWindowLongPtr exists only in 64-bit user32; a 32-bit process calls SetWindowLong.
        /// </summary>
        public static IntPtr SetWindowLongPtr(HandleRef hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (IntPtr.Size == 8)
            {
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            }
            return new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
        }
    }
}
