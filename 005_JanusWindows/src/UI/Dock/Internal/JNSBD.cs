/*
 * Subclasses an MdiClient's window so that a docking handler (JNSBB) can paint the client's
 * background and border, and so that two messages can be swallowed. A static list holds at most
 * one instance per MdiClient. The two Register overloads each set one flag on that instance: fMenu
 * or fTabs. Each unregister call clears only its own flag, and the instance is destroyed once both
 * flags are false. Attaching a handler swaps the client edge for a plain border, and detaching
 * writes the saved styles back.
 */
using System;
using System.Collections;
using Janus.Windows.UI.Internal;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
    /// <exclude/>
    internal class JNSBD : JNSBC
    {
        /// <summary>
        /// Shared by every hooked MdiClient; either Register overload creates it lazily, and it is
        /// searched linearly by reference to find a control's entry.
        /// </summary>
        static ArrayList list;

        /// <summary>
        /// The handler whose visualizer paints this client; null while only the menu registration
        /// keeps the entry alive.
        /// </summary>
        private JNSBB dockCtl = null;
        private MdiClient m_ctl;
        /// <summary>
        /// Hold the client's GWL_STYLE and GWL_EXSTYLE values from when a handler was first
        /// attached, so that detaching can restore them.
        /// </summary>
        private int old_value = 0;
        private int origLong = 0;
        private bool fMenu;
        private bool fTabs;

        internal static void Register(MdiClient ctl)
        {
            if (list == null)
                list = new ArrayList();

            // An existing entry for the same control is reused, so a second call only sets the
            // flag again instead of hooking the window twice.
            foreach (JNSBD onc in list)
            {
                if (onc.m_ctl == ctl)
                {
                    onc.fMenu = true;
                    return;
                }
            }
            // Passing a null handler leaves dockCtl null, because the private Register returns at
            // once when the value is unchanged, so no styles are touched.
            JNSBD t  = new JNSBD(null, ctl, true, false);
            t.fMenu = true;
            list.Add(t);
        }

        internal static void UnRegister(MdiClient ctl)
        {
            if (list == null || ctl == null)
                return;

            JNSBD p = null;
            foreach (JNSBD onc in list)
            {
                if (onc.m_ctl == ctl)
                {
                    p = onc;
                    break;
                }
            }
            if (p != null)
            {
                p.fMenu = false;
				// The entry stays if the tab registration still needs it. For example, after
				// Register(ctl) and Register(handler, ctl), UnRegister(ctl) only clears fMenu, and
				// a later UnRegisterTabs(ctl) destroys the entry.
				if (!p.fTabs)
				{
					p.Destroy();
					list.Remove(p);
				}
            }
        }

        internal static void Register(JNSBB DockHandler, MdiClient ctl)
        {
            if (list == null)
                list = new ArrayList();

            JNSBD hook = null;
            foreach (JNSBD onc in list)
            {
                if (onc.m_ctl == ctl)
                {
					// A handler registered again for the same control replaces the previous one
					// and keeps the styles saved on the first attach.
					onc.Register(DockHandler);
                    onc.fTabs = true;
                    return;
                }
            }
            hook = new JNSBD(DockHandler, ctl, false, true);
            list.Add(hook);
        }

        internal static void UnRegisterTabs(MdiClient ctl)
        {
            if (list == null || ctl == null)
                return;

            JNSBD p = null;
            foreach (JNSBD onc in list)
            {
                if (onc.m_ctl == ctl)
                {
                    p = onc;
                    break;
                }
            }
            if (p != null)
            {
                p.fTabs = false;
				// If the menu registration remains, the window stays hooked but the handler is
				// dropped, which restores the saved styles.
				if (!p.fMenu)
				{
					p.Destroy();
					list.Remove(p);
				}
				else
					p.Register((JNSBB)null);
            }
        }

		/// <summary>
		/// The window is subclassed here only if the control is already visible; otherwise the
		/// VisibleChanged or HandleCreated handler does it later.
		/// </summary>
		private JNSBD(JNSBB mdiClientHandler, MdiClient ctl, bool menu, bool tabs)
		{
			this.fTabs = tabs;
			this.fMenu = menu;

			ctl.Resize += new EventHandler(this.MdiClient_Resized);
			this.m_ctl = ctl;
			this.Register(mdiClientHandler);
			if (ctl.Visible)
				AssignHandle(ctl.Handle);
			ctl.VisibleChanged += new EventHandler(this.MdiClient_VisibleChanged);
			ctl.HandleDestroyed += new EventHandler(this.MdiClient_HandleDestroyed);
			ctl.HandleCreated += new EventHandler(this.MdiClient_HandleCreated);
		}

		private void MdiClient_VisibleChanged(object sender, EventArgs e)
		{
			// AssignHandle ignores a handle it already holds, so repeated visibility changes don't
			// stack subclasses.
			if (m_ctl != null && m_ctl.Visible)
                AssignHandle(m_ctl.Handle);
		}

        private void MdiClient_HandleDestroyed(object sender, EventArgs e)
        {
            // Drops the subclass as the window goes away; MdiClient_HandleCreated hooks the new
            // handle if the control is recreated.
            ReleaseHandle(); 
        }

        private void MdiClient_HandleCreated(object sender, EventArgs e)
        {
            AssignHandle(m_ctl.Handle);
        }

        /// <summary>
        /// Switches the attached handler and adjusts the window styles. Detaching writes back the
        /// saved styles; attaching clears WS_EX_CLIENTEDGE and adds WS_BORDER in its place.
        /// </summary>
        private void Register(JNSBB ctl)
        {
			if (ctl == dockCtl)
				return;

            // prev tells a first attach (prev null) apart from a handler swap, so the original
            // styles are captured only once.
            JNSBB prev = dockCtl;
            dockCtl = ctl;

            if (m_ctl != null)
            {
                if (dockCtl == null)
                {
                    BRARORA.SetWindowLong(m_ctl.Handle,
                        (int)BRARORA.WindowLongFlag.GWL_EXSTYLE, origLong);
                    BRARORA.SetWindowLong(m_ctl.Handle,
                        (int)BRARORA.WindowLongFlag.GWL_STYLE, old_value);
                }
                else
                {
                    IntPtr hWnd = m_ctl.Handle;
                    int val = BRARORA.GetWindowLong(hWnd, (int)BRARORA.WindowLongFlag.GWL_EXSTYLE);
                    // Both styles are saved before the client edge is removed so they can be restored exactly.
                    if (prev == null)
                    {
                        origLong = val;
                        old_value = BRARORA.GetWindowLong(hWnd, (int)BRARORA.WindowLongFlag.GWL_STYLE);
                    }

                    if ((val & (int)BRARORA.WindowStyle.WS_EX_CLIENTEDGE) ==
                        (int)BRARORA.WindowStyle.WS_EX_CLIENTEDGE)
                    {
                        // XOR clears the bit here only because the test above proved it is set.
                        val = val ^ (int)BRARORA.WindowStyle.WS_EX_CLIENTEDGE;
                        BRARORA.SetWindowLong(hWnd,
                            (int)BRARORA.WindowLongFlag.GWL_EXSTYLE, val);
                        val = BRARORA.GetWindowLong(hWnd, (int)BRARORA.WindowLongFlag.GWL_STYLE);

                        val = val | (int)BRARORA.WindowStyle.WS_BORDER;
                        BRARORA.SetWindowLong(hWnd,(int)BRARORA.WindowLongFlag.GWL_STYLE, val);
                    }
                }

                // Every change of handler, attach or detach, shrinks the control by one pixel
                // before forcing a repaint.
                m_ctl.Height -= 1;
                m_ctl.Refresh();
            }
        }

        /// <summary>
        /// Unhooks the window and all four event handlers so the instance can be dropped from the
        /// list.
        /// </summary>
        internal void Destroy()
        {
            ReleaseHandle();
            m_ctl.VisibleChanged -= new EventHandler(this.MdiClient_VisibleChanged);
            m_ctl.Resize -= new EventHandler(this.MdiClient_Resized);
            m_ctl.HandleCreated -= new EventHandler(this.MdiClient_HandleCreated);
            m_ctl.HandleDestroyed -= new EventHandler(this.MdiClient_HandleDestroyed);
            // Runs before m_ctl is cleared, so dockCtl is reset and the saved styles are restored.
            Register((JNSBB)null);
            m_ctl = null;
        }

        private void MdiClient_Resized(object sender, EventArgs e)
        {
            // Resizing repaints only while the window is subclassed and tabs are registered.
            if (this.Handle != IntPtr.Zero && this.fTabs && m_ctl != null)
            {
                m_ctl.Invalidate();
                DrawBorder();
            }
        }

        private void DrawBorder()
        {
            if (m_ctl != null && dockCtl != null)
            {
                // The window DC also covers the non-client area, so the border can be painted over
                // the frame.
                IntPtr hdc = BRARORA.GetWindowDC(m_ctl.Handle);
                Graphics g = DrawingHelper.FromWin32Handle(hdc);
                Rectangle clientRect = m_ctl.Bounds;
                // Bounds are in parent coordinates; the offset moves the rectangle to the window
                // DC's origin, so (10, 20, 300, 200) becomes (0, 0, 300, 200).
                clientRect.Offset(-clientRect.Left, -clientRect.Top);
                dockCtl.Visualizer.DrawPanelBorder(g,null, clientRect);
                // The Graphics is disposed before the DC it wraps is released.
                g.Dispose();
                BRARORA.ReleaseDC(m_ctl.Handle, hdc);
            }
        }

        protected override IntPtr WndProc(IntPtr hWnd,
            int msg, IntPtr wParam, IntPtr lParam)
        {
            // With the menu flag set, these messages are swallowed; otherwise they are forwarded
            // to the window procedure with the handle of the control DrawingHelper.FindParent returns for
            // m_ctl.
            if (msg == 0x0230 || msg == 0x0234 )
            {
                // fMenu takes precedence over the tab flag for these messages.
                if (fMenu)
                {
                    return IntPtr.Zero;
                }
                else
                {
                    Control c = DrawingHelper.FindParent(m_ctl);
                    return base.WndProc(c.Handle, msg, wParam, lParam);
                }
            }
            // Tab painting applies only while the tab registration is active; all other messages
            // fall through to the saved window procedure.
            if (fTabs)
            {
                // Returning zero without calling the old procedure keeps the default frame from
                // painting over the drawn border.
                if (msg == 0x85 /*WM_NCPAINT*/|| msg == 0x0086 /*WM_NCACTIVATE*/)
                {
                    DrawBorder(); 
                    return IntPtr.Zero;
                }
                if (msg == 15 /*WM_PAINT*/)
                {
                    // BeginPaint and EndPaint are paired so the update region is validated and
                    // WM_PAINT is not sent again.
                    BRARORA.PAINTSTRUCT ps = new BRARORA.PAINTSTRUCT();
                    IntPtr hdc = BRARORA.BeginPaint(hWnd, ref ps);

                    Graphics g = DrawingHelper.FromWin32Handle(hdc);
                    // The whole client rectangle is painted, not just the invalid region recorded
                    // in ps.
                    Rectangle useRect = m_ctl.ClientRectangle;
                    if (dockCtl.Visualizer.BackgroundImage != null)
                    {
                        // The visualizer's image is drawn over the client area.
                        DrawingHelper.DrawImage(g,dockCtl.Visualizer.BackgroundImage,useRect);
                    }
                    else
                    {
						dockCtl.Visualizer.DrawMdiBackground(g,useRect);
                    }
                    g.Dispose();
                    BRARORA.EndPaint(hWnd, ref ps);
                    return IntPtr.Zero;
                }
            }
            return base.WndProc(hWnd, msg, wParam, lParam);
        }
    }
}
