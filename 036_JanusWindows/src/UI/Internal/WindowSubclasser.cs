/*
 * Puts a managed callback in front of a window handle. Setting Handle hands the handle, -4 and the
 * SubclassProc delegate to JNSBV.a and keeps the returned value, and the default WndProc passes
 * each message through JNSBV.a to that value. Release hands the stored value back and clears all
 * state, and setting a new handle calls Release first.
 */
#region

using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
	using JNSBV = Janus.Windows.UI.BRARORA;

#endregion

namespace Janus.Windows.UI.Internal
{
    internal class WindowSubclasser
    {
        #region ME

        internal WindowSubclasser() { ControlHandle = IntPtr.Zero; }

        #endregion

        private IntPtr ControlHandle;
        /// <summary>
        /// Holding the delegate here keeps it reachable while a handle is set.
        /// </summary>
        private JNSBV.WndProcD _implDelegate = null;
        private IntPtr prevWndProc = IntPtr.Zero;

        internal IntPtr Handle()
        {
            return ControlHandle;
        }
        internal void Handle(IntPtr value)
        {
            // Setting the same handle does nothing; setting Zero only releases.
            if (!ControlHandle.Equals(value))
            {
                Release();
                if (value == IntPtr.Zero) return;
                ControlHandle = value;
                _implDelegate = SubclassProc;
                prevWndProc = JNSBV.a(ControlHandle, -4, _implDelegate);
            }
        }

        internal void Release()
        {
            if(ControlHandle != IntPtr.Zero)
            {
                JNSBV.a(ControlHandle, -4, prevWndProc);
                this.ControlHandle = IntPtr.Zero;
                this.prevWndProc = IntPtr.Zero;
                this._implDelegate = null;                
            }
        }

        private IntPtr SubclassProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            var result = WndProc(hwnd, msg, wParam, lParam);
            return result;
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)
        ]
        protected virtual IntPtr WndProc(
            IntPtr hWnd,
            int iMsg,
            IntPtr wParam,
            IntPtr lParam)
        {
            return JNSBV.a(prevWndProc, hWnd, iMsg, wParam, lParam);
        }
    }
}
