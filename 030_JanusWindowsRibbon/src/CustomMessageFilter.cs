/*
 * Subclasses a native window by swapping its window procedure for a managed delegate and
 * forwarding every message to the procedure it replaced. AssignHandle installs the hook;
 * ReleaseHandle puts the saved procedure back.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Janus.Windows.Ribbon
{
    class CustomMessageFilter
    {
        private const int GWLP_WNDPROC = -4;

        IntPtr _handle;
        /// <summary>
        /// Held in a field so the delegate stays alive for as long as native code holds the pointer
        /// to it.
        /// </summary>
        private NativeMethods.WindowProcDelegate _wndProcOverride;
        internal IntPtr _defaultWindowProc;

        internal CustomMessageFilter()
        {
            _handle = IntPtr.Zero;
        }

        internal IntPtr Handle
        {
            get { return _handle; }
        }

        internal virtual void AssignHandle(IntPtr handle)
        {
            // Assigning the handle already held does nothing, so the hook is not installed twice.
            if (!_handle.Equals(handle))
            {
                _handle = handle;
                
                // register new window procedure for our window;
                _wndProcOverride = new NativeMethods.WindowProcDelegate(WindowProcOverride);
                // SetWindowLongPtr returns the previous procedure, which WndProc forwards to and
                // ReleaseHandle restores.
                _defaultWindowProc = NativeMethods.SetWindowLongPtr(_handle, GWLP_WNDPROC, _wndProcOverride);
            }

        }

        internal virtual void ReleaseHandle()
        {
            if (_handle != IntPtr.Zero)
            {
                NativeMethods.SetWindowLongPtr(_handle, GWLP_WNDPROC, _defaultWindowProc);
                _handle = IntPtr.Zero;
                _defaultWindowProc = IntPtr.Zero;
                _wndProcOverride = null;
            }
        }

        private IntPtr WindowProcOverride(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam)
        {
            IntPtr result = WndProc(hWnd, iMsg, wParam, lParam);

            return result;
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        protected virtual IntPtr WndProc(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam)
        {
            // Before a handle is assigned, or after it is released, messages get a zero result.
            if (_defaultWindowProc != IntPtr.Zero)
            {
                return NativeMethods.CallWindowProc(_defaultWindowProc, hWnd, iMsg, wParam, lParam);
            }
            else
            {
                return IntPtr.Zero;
            }
        }

    }
}
