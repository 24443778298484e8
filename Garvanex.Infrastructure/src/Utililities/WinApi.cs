using System;
using System.Runtime.InteropServices;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Window messages sent straight to a native window, and native icon handles freed.
    /// </summary>
    public static class WinApi
    {
        /// <summary>
        /// Sets the cue banner (the grey prompt) of an edit box; wParam 1 keeps it shown while the
        /// box has the focus.
        /// </summary>
        public const uint EM_SETCUEBANNER = 0x1501;

        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("user32.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam);

        /// <summary>
        /// Sends the message to the window and returns its answer. Only Windows has native windows
        /// that take these messages; elsewhere nothing is sent and the answer is zero.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam)
        {
            return IsWindows ? NativeSendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam)
        {
            return SendMessage(hWnd, (uint)msg, (IntPtr)wParam, lParam);
        }

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool NativeDestroyIcon(IntPtr hIcon);

        [DllImport("gdiplus.dll")]
        private static extern int GdipDisposeImage(IntPtr image);

        /// <summary>
        /// Frees a handle made by <see cref="System.Drawing.Bitmap.GetHicon"/>, which its caller owns: a
        /// native icon on Windows, elsewhere the GDI+ image that Mono hands out as the icon.
        /// </summary>
        public static void DestroyIcon(IntPtr hIcon)
        {
            if (IsWindows)
                NativeDestroyIcon(hIcon);
            else
                GdipDisposeImage(hIcon);
        }
    }
}
