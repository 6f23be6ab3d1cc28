using System.Security.Permissions;
using System;
namespace Janus.Windows.Ribbon
{
    internal class WindowProcedureHook
    {
        #region Fields

        private const int GWL_WNDPROC = -4;

        private IntPtr hWnd = IntPtr.Zero;

        internal IntPtr nextWindowProc;
        private Win32NativeMethods.WndProc m_WndProc;

        #endregion

        #region Constructor

        /// <summary>
        /// Construye un nuevo objeto de host de la ventana nativa original.
        /// </summary>
        internal WindowProcedureHook()
        {
            this.hWnd = IntPtr.Zero;

        }

        #endregion

        #region Properties

        /// <summary>
        /// Identificador de la ventana.
        /// </summary>
        internal IntPtr Handle
        {
            get
            {
                return this.hWnd;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assignar un identificador de ventana nativa.
        /// </summary>
        /// <param name="handle">Identificador a asignar.</param>
        internal virtual void AssignHandle(IntPtr handle)
        {
            if (!this.hWnd.Equals(handle))
            {
                this.hWnd = handle;

                // Creates WindowProc Delegate.
                this.m_WndProc = new Win32NativeMethods.WndProc(this.newWndProc);

                // Assigns the new Window Proc.
                this.nextWindowProc = Win32NativeMethods.SetWindowLong(this.hWnd, GWL_WNDPROC, this.m_WndProc);
            }
        }

        /// <summary>
        /// Libera el manejador de la ventana.
        /// </summary>
        internal virtual void ReleaseHandle()
        {
            // Restaura los valores originales de la ventana.
            if (this.hWnd != IntPtr.Zero)
            {
                Win32NativeMethods.SetWindowLong(this.hWnd, GWL_WNDPROC, this.nextWindowProc);

                this.hWnd = System.IntPtr.Zero;
                this.nextWindowProc = System.IntPtr.Zero;
                this.m_WndProc = null;
            }
        }

        private IntPtr newWndProc(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam)
        {
            IntPtr ret = this.WndProc(hWnd, iMsg, wParam, lParam);
            return ret;
        }
        
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
        protected virtual IntPtr WndProc(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam)
        {
            if (this.nextWindowProc != IntPtr.Zero)
            {
                return Win32NativeMethods.CallWindowProc(this.nextWindowProc, hWnd, iMsg, wParam, lParam);

            }
            return IntPtr.Zero;
        }
        #endregion

    }
}
