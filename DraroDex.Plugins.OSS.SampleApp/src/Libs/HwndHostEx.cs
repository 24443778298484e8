/*
 * Embeds an existing native window, passed in as a handle, inside WPF content. When WPF builds the
 * host, the window's style is rewritten and the window is reparented under the parent handle WPF
 * supplies. A zero handle yields an empty HandleRef. Exceptions are logged rather than rethrown.
 */
using DraroDex.Plugins.OSS.Common.Logs;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.SampleApp.Libs
{
    public class HwndHostEx : HwndHost
    {
        private readonly IntPtr _childHandle;
        public HwndHostEx(IntPtr handle)
        {
            _childHandle = handle;
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            HandleRef result = new HandleRef();
            try
            {
                if (_childHandle != IntPtr.Zero)
                {
                    IntPtr intPtr = new IntPtr(0x53800000);

                    // HandleRef ties the child handle to this host object, so the host stays
                    // reachable while the native calls below use the handle.
                    result = new HandleRef(this, _childHandle);
                    Win32API.SetWindowLongPtr(result, Win32API.GWL_STYLE, intPtr);
                    Win32API.SetParent(_childHandle, hwndParent.Handle);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
        }
    }
}
