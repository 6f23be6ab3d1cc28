/*
 * Replaces a native window's procedure with a managed delegate so that subclasses can intercept
 * its messages, and puts the saved procedure back on release.
 */
using System;

namespace Janus.Windows.UI.Internal
{
    /// <exclude/>
    internal class JNSBC
    {
        // privates
        private IntPtr m_hWnd;
        /// <summary>
        /// Kept in a field so the garbage collector does not reclaim the delegate while the window
        /// still calls it.
        /// </summary>
        private BRARORA.WndProcD m_WndProcDelegate;
        // origianl window procedure
        private IntPtr oldWndProc = IntPtr.Zero;
        // constructors
        internal JNSBC()
        {
            m_hWnd = IntPtr.Zero;
        }
        
        internal IntPtr Handle 
        {
            get { return m_hWnd; }
        }
        
        internal void AssignHandle(IntPtr hWnd)
        {
            // Assigning the same handle again is ignored, so the procedure is not replaced twice.
            if (!m_hWnd.Equals(hWnd))
            {
                m_hWnd = hWnd;
                // assign wndproc delegate to handle changes to wndproc
                m_WndProcDelegate = new BRARORA.WndProcD(this.WndProcInternal);
                // SetWindowLong returns the previous procedure, which the default WndProc forwards
                // to.
                oldWndProc = BRARORA.SetWindowLong(m_hWnd,(int) BRARORA.WindowLongFlag.GWL_WNDPROC, m_WndProcDelegate);
            }
        }

        internal void ReleaseHandle()
        {
            if (m_hWnd != IntPtr.Zero)
            {
                // Restores the saved procedure before the fields are cleared; a zero handle means
                // nothing is hooked.
                BRARORA.SetWindowLong(m_hWnd,(int) BRARORA.WindowLongFlag.GWL_WNDPROC,oldWndProc);

                m_hWnd = IntPtr.Zero;
                oldWndProc = IntPtr.Zero;
                m_WndProcDelegate = null;
            }
        }
        
        private IntPtr WndProcInternal(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam)
        {
            IntPtr res = WndProc(hWnd, iMsg, wParam, lParam);
            return res;
        }
        
        /// <summary>
        /// Overrides that fully handle a message skip this call; all other messages should be
        /// passed on through it.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam)
        {
            return BRARORA.CallWindowProc(oldWndProc, hWnd, iMsg, wParam, lParam);
        }

    }

}
