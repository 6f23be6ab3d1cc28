/*
 * Subclasses the MdiClient window to draw its frame and background in the panel manager's style.
 * The constructor saves the window's style and extended style and, if the window has a sunken
 * client edge, swaps it for a plain border before it starts handling messages. Dispose restores
 * those saved styles. WndProc blocks the MDI menu messages, draws the frame with the panel
 * outer-group border, and paints the client area through UIMdiTabGroupManager.PaintBackground.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class UIMdiClientSubclass : Janus.Windows.UI.Internal.WindowSubclass
    {
        private const int GWL_EXSTYLE = -20;
        private const int GWL_STYLE = -16;
        private const int WS_EX_CLIENTEDGE = 0x00000200;
        private const int WS_BORDER = 0x00800000;
        private const int WM_PAINT = 0x000F;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_NCACTIVATE = 0x0086;
        private const int WM_MDISETMENU = 0x0230;
        private const int WM_MDIREFRESHMENU = 0x0234;

        private MdiClient mdiClient;
        private UIMdiTabGroupManager manager;

        /// <summary>
        /// Styles read before any change, written back by Dispose.
        /// </summary>
        private int normalStyle;
        private int normalExStyle;

        internal UIMdiClientSubclass(UIMdiTabGroupManager manager, MdiClient mdiClient)
        {
            this.manager = manager;
            this.mdiClient = mdiClient;
            this.mdiClient.Resize += new EventHandler(mdiClient_Resize);

            int retv;

            retv = Janus.Windows.UI.NativeMethods.GetWindowLong(this.mdiClient.Handle, GWL_EXSTYLE);
            this.normalExStyle = retv;
            this.normalStyle = Janus.Windows.UI.NativeMethods.GetWindowLong(this.mdiClient.Handle, GWL_STYLE);

            if ((retv & WS_EX_CLIENTEDGE) == WS_EX_CLIENTEDGE)
            {
                // The bit is known to be set, so XOR clears it.
                retv ^= WS_EX_CLIENTEDGE;
                Janus.Windows.UI.NativeMethods.SetWindowLong(this.mdiClient.Handle, GWL_EXSTYLE, retv);

                retv = Janus.Windows.UI.NativeMethods.GetWindowLong(this.mdiClient.Handle, GWL_STYLE);
                this.normalStyle = retv;

                retv |= WS_BORDER;
                Janus.Windows.UI.NativeMethods.SetWindowLong(this.mdiClient.Handle, GWL_STYLE, retv);
            }

            // Changing the height makes the window resize and pick up the new styles.
            this.mdiClient.Height = this.mdiClient.Height - 1;

            // Message handling starts only after the styles are set.
            this.AssignHandle(this.mdiClient.Handle);
        }

        internal void Dispose()
        {
            // The subclass is detached before the styles are restored, so its painting no longer
            // runs.
            this.ReleaseHandle();
            this.mdiClient.Resize -= new EventHandler(mdiClient_Resize);

            Janus.Windows.UI.NativeMethods.SetWindowLong(this.mdiClient.Handle, GWL_EXSTYLE, this.normalExStyle);
            Janus.Windows.UI.NativeMethods.SetWindowLong(this.mdiClient.Handle, GWL_STYLE, this.normalStyle);
            this.mdiClient.Height = this.mdiClient.Height - 1;
            this.mdiClient.Invalidate();
            this.mdiClient = null;

            this.manager = null;
        }

        void mdiClient_Resize(object sender, EventArgs e)
        {
            this.mdiClient.Invalidate();
            this.HandlePaint();
        }

        /// <summary>
        /// A window DC includes the frame, and its coordinates start at the window's top-left,
        /// which is why the bounds are moved to the origin.
        /// </summary>
        private void HandlePaint()
        {
            IntPtr dc = Janus.Windows.UI.NativeMethods.GetWindowDC(this.mdiClient.Handle);
            Graphics graph = Graphics.FromHdc(dc);
            Rectangle rect = this.mdiClient.Bounds;
            rect.Offset(-rect.Left, -rect.Top);

            manager.PanelManager.CreateUIPanelOuterGroupControl().PaintOuterBorder(
                graph,
                null,
                rect);
            graph.Dispose();

            Janus.Windows.UI.NativeMethods.ReleaseDC(mdiClient.Handle, dc);
        }

        protected override IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // These messages get zero and never reach the default handler, so the MDI client does
            // not change the form's menu.
            if (msg == WM_MDISETMENU || msg == WM_MDIREFRESHMENU)
                return System.IntPtr.Zero;
            else if (msg == WM_NCPAINT || msg == WM_NCACTIVATE)
            {
                this.HandlePaint();
                return IntPtr.Zero;
            }

            else if(msg == WM_PAINT)
            {
                // BeginPaint and EndPaint are paired so the update region is validated and
                // WM_PAINT is not sent again.
                Janus.Windows.UI.NativeMethods.PAINTSTRUCT ps = new Janus.Windows.UI.NativeMethods.PAINTSTRUCT();
                IntPtr dc = Janus.Windows.UI.NativeMethods.BeginPaint(hWnd, ref ps);

                Graphics graph = Graphics.FromHdc(dc);
                System.Drawing.Rectangle bounds = this.mdiClient.ClientRectangle;
                this.manager.PaintBackground(graph, bounds);
                graph.Dispose();

                Janus.Windows.UI.NativeMethods.EndPaint(hWnd, ref ps);
                return IntPtr.Zero;
            }
            else
                return base.WndProc(hWnd, msg, wParam, lParam);
        }
    }
}
